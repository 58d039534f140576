using System;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Parameters passed to events VKeyboardMode...
    /// </summary>
    public class VKeyboardEventArgs : EventArgs
    {
        /// <summary>
        /// The keyboard concerned by the event.
        /// </summary>
        public readonly VKeyboard Keyboard;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kb">The keyboard concerned</param>
        internal VKeyboardEventArgs(VKeyboard kb)
        {
            // Shared by all keyboard events; the mode event classes below add their mode data on
            // top of it.
            this.Keyboard = kb;
        }
    }

    /// <summary>
    /// Parameters passed to events for VKeyboardMode
    /// </summary>
    public class VKeyboardModeEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The VKeyboardMode that was active.
        /// </summary>
        public readonly VKeyboardMode PreviousMode;
        /// <summary>
        /// The VKeyboardMode that will become active.
        /// </summary>
        public readonly VKeyboardMode NewMode;

        /// <summary>
        /// Constructor
        /// </summary>
        internal VKeyboardModeEventArgs(VKeyboard kb, VKeyboardMode previousMode, VKeyboardMode newMode)
            : base(kb)
        {
            // Both modes are kept so handlers can compare what was active with what will become
            // active.
            this.PreviousMode = previousMode;
            this.NewMode = newMode;
        }
    }
    /// <summary>
    /// Parameters passed to events for VKeyboardRemoveMode
    /// </summary>
    public class VKeyboardModeRemovedEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The VKeyboardMode that was removed.
        /// </summary>
        public readonly VKeyboardMode Mode;
        /// <summary>
        /// Constructor
        /// </summary>
        internal VKeyboardModeRemovedEventArgs(VKeyboard kb, VKeyboardMode m)
            : base(kb)
        {
            this.Mode = m;
        }
    }
    /// <summary>
    /// Parameters passed to events for VKeyboardAddMode
    /// </summary>
    public class VKeyboardModeAddedEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The VKeyboardMode to add.
        /// </summary>
        public readonly VKeyboardMode Mode;
        /// <summary>
        /// Constructor
        /// </summary>
        internal VKeyboardModeAddedEventArgs(VKeyboard kb, VKeyboardMode m)
            : base(kb)
        {
            this.Mode = m;
        }
    }
}
