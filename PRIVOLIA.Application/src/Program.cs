using System;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// Entry point: runs the tray form, whose OnLoad does all the start-up work.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Starts the program, with the context file given as first argument, if any.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(args.Length > 0 ? new CVKForm(args[0]) : new CVKForm());
        }
    }
}
