using System.Runtime.CompilerServices;

// The tests check the load errors that discovery records.
[assembly: InternalsVisibleTo( "PRIVOLIA.Tests" )]
