using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Handles virtual keyboard modes.
    /// Modes are stored in a canonical, immutable string with composition
    /// symbols (the plus sign), modes are sorted.
    /// Arithmetics-like operators ease composition but the class is not
    /// about arithmetics since each mode can only be present once.
    /// </summary>
    public class VKeyboardMode
    {
        /// <summary>
        /// Canonical form: distinct modes sorted with the current culture's ordering, joined by
        /// single '+', no leading or trailing '+'. The empty string means no modes.
        /// </summary>
        string _m;

        public VKeyboardMode()
            : this( string.Empty )
        {
        }

        public VKeyboardMode( string modes )
        {
            // Every stored value passes through Canonicalize, so equality and hashing can compare
            // the raw strings: "B+A" and "A+B" both store "A+B".
            _m = Canonicalize( modes );
        }

        /// <summary>
        /// Removes a whole set of modes.
        /// </summary>
        /// <param name="modes">Set of modes that are removed.</param>
        /// <returns>New string reference.</returns>
        public string Remove( string modes )
        {
            // Canonicalizing first strips stray '+'; an empty set ("" or only '+') splits to no
            // name at all and removes nothing.
            modes = Canonicalize( modes );
            string[] singleModes = modes.Split( new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries );
            foreach( string oneMode in singleModes ) RemoveOne( oneMode );
            return _m;
        }

        /// <summary>
        /// Removes one and only one mode. 
        /// </summary>
        /// <param name="oneMode">Non empty and invariant mode name. This can not be composite (ie.: can not contain the plus character).</param>
        /// <returns>New string reference.</returns>
        public string RemoveOne( string oneMode )
        {
            if( oneMode == null || oneMode.Length == 0 ) throw new ArgumentException( R.MustNotBeNullOrEmpty, "oneMode" );
            if( oneMode.IndexOf( '+' ) >= 0 ) throw new ArgumentException( string.Format(R.ModeCompositeError, oneMode), "oneMode" );
            // A mode longer than the whole set cannot be present, and one of equal length matches
            // only if it is the whole set.
            if( _m.Length > oneMode.Length )
            {
                // "Plus" Start
                if( _m.StartsWith( oneMode ) && _m[oneMode.Length] == '+' )
                    _m = _m.Substring( oneMode.Length + 1 );
                // "Plus" End
                else if( _m.EndsWith( oneMode ) && _m[_m.Length - oneMode.Length - 1] == '+' )
                    _m = _m.Substring( 0, _m.Length - oneMode.Length - 1 );
                // "Plus" Mid
                else _m = _m.Replace( '+' + oneMode + '+', "+" );
            }
            else if( _m.Length == oneMode.Length && _m == oneMode ) _m = string.Empty;
            return _m;
        }

        /// <summary>
        /// Gets whether a mode is present.
        /// </summary>
        public bool HasMode( string oneMode )
        {
            // Wrapping both sides in '+' makes the match exact: "A" is not found in "AB+C" because
            // "+A+" is not a substring of "+AB+C+".
            string model = '+' + _m + '+';
            return model.IndexOf( '+' + oneMode + '+' ) >= 0;
        }

        /// <summary>
        /// Adds a batch of modes.
        /// </summary>
        /// <param name="modes">Set of modes that are added.</param>
        /// <returns>New string reference.</returns>
        public string Add( string modes )
        {
            modes = Canonicalize( modes );
            string[] singleModes = modes.Split( new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries );
            foreach( string oneMode in singleModes ) AddOne( oneMode );
            return _m;
        }

        /// <summary>
        /// Adds one and only one mode.
        /// </summary>
        /// <param name="oneMode">Non empty and invariant mode name. This can not be composite (ie.: can not contain the plus character).</param>
        /// <returns>New string reference.</returns>
        public string AddOne( string oneMode )
        {
            if( oneMode == null || oneMode.Length == 0 ) throw new ArgumentException( R.MustNotBeNullOrEmpty, "oneMode" );
            if( oneMode.IndexOf( '+' ) >= 0 ) throw new ArgumentException( string.Format( R.ModeCompositeError, oneMode ), "oneMode" );
            string model = '+' + _m + '+';
            // The new name is appended and the whole string sorted again, so the set stays
            // ordered. A mode already present is left as it is, keeping each mode unique.
            if( model.IndexOf( '+' + oneMode + '+' ) < 0 ) _m = Canonicalize( _m + '+' + oneMode );
            return _m;
        }

        /// <summary>
        /// Replaces a single mode by another in one pass.
        /// If the <paramref name="previousOneMode"/> is not present, <paramref name="newOneMode"/> will not be added.
        /// </summary>
        public string Replace( string previousOneMode, string newOneMode )
        {
            // The checks report the parameter name "oneMode", even for the other argument. A
            // composite newOneMode is rejected before the previous mode is removed.
            if( previousOneMode == null || previousOneMode.Length == 0 ) throw new ArgumentException( R.MustNotBeNullOrEmpty, "oneMode" );
            if( newOneMode == null || newOneMode.Length == 0 ) throw new ArgumentException( R.MustNotBeNullOrEmpty, "oneMode" );
            if( newOneMode.IndexOf( '+' ) >= 0 ) throw new ArgumentException( string.Format( R.ModeCompositeError, newOneMode ), "oneMode" );
            if( HasMode( previousOneMode ) )
            {
                RemoveOne( previousOneMode );
                AddOne( newOneMode );
            }
            return _m;

        }

        /// <summary>
        /// Toggles a batch of modes.
        /// </summary>
        /// <returns>New string reference.</returns>
        public string Toggle( string modes )
        {
            modes = Canonicalize( modes );
            string[] singleModes = modes.Split( new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries );
            foreach( string oneMode in singleModes )
            {
                // Each name is tested against the set as it stands, so toggling "A+B" on "A" gives
                // "B".
                if( HasMode( oneMode ) ) RemoveOne( oneMode );
                else AddOne( oneMode );
            }
            return _m;
        }

        /// <summary>
        /// Toogles one and only one mode.
        /// </summary>
        /// <param name="oneMode">Non empty and invariant mode name. This can not be composite (ie.: can not contain the plus character).</param>
        /// <returns>New string reference.</returns>
        public string ToogleOne( string oneMode )
        {
            if( oneMode == null || oneMode.Length == 0 ) throw new ArgumentException( R.MustNotBeNullOrEmpty, "oneMode" );
            if( oneMode.IndexOf( '+' ) >= 0 ) throw new ArgumentException( string.Format( R.ModeCompositeError, oneMode ), "oneMode" );
            // After the checks a single name goes through Remove/Add, which canonicalize it again
            // and end in RemoveOne/AddOne.
            if( HasMode( oneMode ) ) Remove( oneMode );
            else Add( oneMode );
            return _m;
        }


        #region Equality, Operators

        /// <summary>
        /// Empty is the "no-modes" static instance.
        /// </summary>
        public static readonly VKeyboardMode Empty = new VKeyboardMode();

        public override bool Equals( object obj )
        {
            VKeyboardMode m = (obj as VKeyboardMode);
            if( m == null ) return false;
            return _m == m._m;
        }

        public override int GetHashCode()
        {
            return _m.GetHashCode();
        }

        public override string ToString()
        {
            return _m;
        }

        public static bool operator ==( VKeyboardMode x, VKeyboardMode y )
        {
            // Two null references are equal, and a null is never equal to a non-null instance.
            return (object.ReferenceEquals( x, y ) || ( !object.ReferenceEquals( x, null ) && !object.ReferenceEquals( y, null ) && x._m == y._m));
        }

        public static bool operator !=( VKeyboardMode x, VKeyboardMode y )
        {
            return !(x == y);
        }

        /// <summary>
        /// Returns the union of modes, leaving <paramref name="x"/> unchanged.
        /// </summary>
        /// <param name="x">Left mode.</param>
        /// <param name="y">Right mode.</param>
        /// <returns>Union of modes.</returns>
        public static string operator +( VKeyboardMode x, string y )
        {
            // Works on a copy, so x stays unchanged. The result is the canonical string, not a
            // VKeyboardMode.
            return new VKeyboardMode( x._m ).Add( y );
        }

        /// <summary>
        /// Returns the difference of modes, leaving <paramref name="x"/> unchanged.
        /// </summary>
        /// <param name="x">Left mode.</param>
        /// <param name="y">Right mode.</param>
        /// <returns>Difference of modes.</returns>
        public static string operator -( VKeyboardMode x, string y )
        {
            return new VKeyboardMode( x._m ).Remove( y );
        }

        /// <summary>
        /// Returns the toggled modes, leaving <paramref name="x"/> unchanged.
        /// </summary>
        /// <param name="x">Input mode.</param>
        /// <param name="y">Mode that is toggled.</param>
        /// <returns>Toggled mode.</returns>
        public static string operator /( VKeyboardMode x, string y )
        {
            return new VKeyboardMode( x._m ).Toggle( y );
        }
        #endregion

        #region Canonicalization

        /// <summary>
        /// Canonicalizes a string of keyboard modes:
        /// It removes duplicated '+' signs.
        /// It sorts all keyboard modes as invariant strings.
        /// It removes the leading and trailing '+'.
        /// Returns an empty string if input string is null or empty.
        /// </summary>
        /// <param name="s">Modes to canonicalize.</param>
        /// <returns>A non empty string if input is not empty otherwise the Empty standard string.</returns>
        static string Canonicalize( string s )
        {
            if( s == null || s.Length == 0 ) return string.Empty;
            // Runs of '+' are collapsed first, so the only empty elements left after Split are at
            // the two ends. Example: "++A++B+" becomes "+A+B+", then ["", "A", "B", ""].
            s = Regex.Replace( s, @"\+{2,}", "+" );
            string[] split = s.Split( '+' );
            if( split.Length == 0 ) return string.Empty;
            // Leading and trailing empty elements are left out of both the sort and the join,
            // which drops the outer '+'. For "+" the split is ["", ""], so start 1 and length 1
            // give an empty range and the result is "".
            int iSortStart = split[0].Length == 0 ? 1 : 0;
            int lenSort = split[split.Length - 1].Length == 0 ? split.Length - 1 : split.Length;
            // Array.Sort on strings uses the current culture, so the canonical order can differ
            // between cultures.
            Array.Sort( split, iSortStart, lenSort - iSortStart );
            // A mode repeated is kept once: after the sort its copies are neighbours, so "B+A+B"
            // gives "A+B".
            int kept = iSortStart;
            for( int i = iSortStart; i < lenSort; ++i ) if( kept == iSortStart || split[i] != split[kept - 1] ) split[kept++] = split[i];
            return string.Join( "+", split, iSortStart, kept - iSortStart );
        }

        /// <summary>
        /// Runs once when the type is first used, through the _autoTest static field. Its
        /// assertions only fire in Debug builds.
        /// </summary>
        private static bool AutoTest()
        {
            string s = Canonicalize( null );
            Debug.Assert( s.Length == 0 );
            s = Canonicalize( "" );
            Debug.Assert( s.Length == 0 );
            s = Canonicalize( "+" );
            Debug.Assert( s.Length == 0 );
            s = Canonicalize( "+++++++++++++++" );
            Debug.Assert( s.Length == 0 );
            s = Canonicalize( "+++++A++++B++++++E" );
            Debug.Assert( s == "A+B+E" );
            s = Canonicalize( "A++++B++++++E+++++" );
            Debug.Assert( s == "A+B+E" );
            VKeyboardMode m = new VKeyboardMode();
            Debug.Assert( m == Empty );
            VKeyboardMode m1 = new VKeyboardMode( "A" );
            VKeyboardMode m2 = new VKeyboardMode( "A" );
            Debug.Assert( m1 == m2 );
            VKeyboardMode m3 = new VKeyboardMode( "B" );
            Debug.Assert( m1 != m3 );
            m1.Remove( "A" );
            Debug.Assert( m1 == Empty );
            VKeyboardMode sk = new VKeyboardMode( "A+B+C+D" );
            sk.Remove( "A" );
            Debug.Assert( sk == new VKeyboardMode( "D+B+C" ) );
            sk.Remove( "D" );
            Debug.Assert( sk == new VKeyboardMode( "C+B" ) );
            sk.Remove( "C" );
            Debug.Assert( sk == new VKeyboardMode( "B" ) );
            sk.Remove( "E" );
            Debug.Assert( sk == new VKeyboardMode( "B" ) );
            sk.Add( "F" );
            Debug.Assert( sk == new VKeyboardMode( "B+F" ) );
            sk.Add( "G" );
            Debug.Assert( sk == new VKeyboardMode( "G+B+F" ) );
            sk.Add( "G" );
            Debug.Assert( sk == new VKeyboardMode( "G+B+F" ) );
            sk.Add( "B" );
            Debug.Assert( sk == new VKeyboardMode( "G+B+F" ) );
            sk.Add( "F" );
            Debug.Assert( sk == new VKeyboardMode( "G+B+F" ) );
            return true;
        }

        /// <summary>
        /// Helper to test Canonicalization.
        /// </summary>
        static bool _autoTest = AutoTest();

        #endregion
    }

}
