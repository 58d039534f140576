namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Event argument raised when a keyboard mode is renamed.
    /// </summary>
    public class VKeyboardModeRenamedEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// Name of the mode before the rename.
        /// </summary>
        public readonly string PreviousName;

        /// <summary>
        /// Name of the mode after the rename.
        /// </summary>
        public readonly string NewName;

        /// <summary>
        /// Both names are stored exactly as given; this constructor makes no check on them.
        /// </summary>
        internal VKeyboardModeRenamedEventArgs( VKeyboard kb, string previousName, string newName )
            : base( kb )
        {
            PreviousName = previousName;
            NewName = newName;
        }
    }
}
