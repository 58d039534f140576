using System;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Parameters passed to <see cref="PRIVOLIAEventHandler"/> events.
    /// </summary>
    public class PRIVOLIAEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Parameters passed to <see cref="ContextEventHandler"/> events.
    /// </summary>
    public class ContextEventArgs : EventArgs
    {
    }

    /// <summary>
    /// An exception and the message to show to the user.
    /// </summary>
    public class PRIVOLIAExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// The exception raised.
        /// </summary>
        public readonly Exception Exception;
        /// <summary>
        /// Message for the user, <see cref="String.Empty"/> when there is none.
        /// </summary>
        public readonly string UserMessage;

        internal PRIVOLIAExceptionEventArgs( Exception ex, string userMessage )
        {
            Exception = ex;
            UserMessage = userMessage;
        }
    }

    /// <summary>
    /// Parameters passed to <see cref="CVKContext.ExceptionRaised"/>.
    /// </summary>
    public class CVKExceptionEventArgs : PRIVOLIAExceptionEventArgs
    {
        internal CVKExceptionEventArgs( Exception ex )
            : base( ex, String.Empty )
        {
        }

        internal CVKExceptionEventArgs( Exception ex, string userMessage )
            : base( ex, userMessage )
        {
        }
    }

    public delegate void CVKExceptionEventHandler( object sender, CVKExceptionEventArgs e );

    /// <summary>
    /// Parameters passed to <see cref="CVKContext.CurrentKeyboardChanged"/>.
    /// </summary>
    public class CurrentKeyboardChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The keyboard that was current, may be null.
        /// </summary>
        public readonly VKeyboard PreviousKeyboard;
        /// <summary>
        /// The keyboard that is now current, may be null.
        /// </summary>
        public readonly VKeyboard CurrentKeyboard;

        internal CurrentKeyboardChangedEventArgs( VKeyboard previous, VKeyboard current )
        {
            PreviousKeyboard = previous;
            CurrentKeyboard = current;
        }
    }

    /// <summary>
    /// Event concerning a key of a keyboard.
    /// </summary>
    public class VKeyEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The key.
        /// </summary>
        public readonly VKey Key;

        internal VKeyEventArgs( VKeyboard kb, VKey k )
            : base( kb )
        {
            Key = k;
        }
    }

    /// <summary>
    /// A key has moved to another index in its zone.
    /// </summary>
    public class VKeyMovedEventArgs : VKeyEventArgs
    {
        internal VKeyMovedEventArgs( VKeyboard kb, VKey k )
            : base( kb, k )
        {
        }
    }

    /// <summary>
    /// A key is pushed, released or pressed: carries the commands of its current actual key.
    /// </summary>
    public class VKeyInteractionEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The key.
        /// </summary>
        public readonly VKey Key;
        /// <summary>
        /// Commands of the current actual key for this interaction.
        /// </summary>
        public readonly string[] Commands;
        /// <summary>
        /// How many times the key has repeated.
        /// </summary>
        public readonly int RepeatCount;

        internal VKeyInteractionEventArgs( VKeyboard kb, VKey k, string[] commands, int repeatCount )
            : base( kb )
        {
            Key = k;
            Commands = commands;
            RepeatCount = repeatCount;
        }
    }

    /// <summary>
    /// A property of a key, of one of its actual keys or of one of its layouts has changed.
    /// </summary>
    public class VKeyPropertyEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The key.
        /// </summary>
        public readonly VKey Key;
        /// <summary>
        /// Name of the property ("layout" for position and size, "Command" for commands).
        /// </summary>
        public readonly string PropertyName;

        internal VKeyPropertyEventArgs( VKey k, string propertyName )
            : base( k.VKeyboard )
        {
            Key = k;
            PropertyName = propertyName;
        }
    }

    /// <summary>
    /// Event concerning a zone of a keyboard.
    /// </summary>
    public class VKeyboardZoneEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The zone.
        /// </summary>
        public readonly VKeyboardZone Zone;

        internal VKeyboardZoneEventArgs( VKeyboard kb, VKeyboardZone z )
            : base( kb )
        {
            Zone = z;
        }
    }

    /// <summary>
    /// Event concerning a layout of a keyboard.
    /// </summary>
    public class VKeyboardLayoutEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// The layout.
        /// </summary>
        public readonly VKeyboardLayout Layout;

        internal VKeyboardLayoutEventArgs( VKeyboard kb, VKeyboardLayout l )
            : base( kb )
        {
            Layout = l;
        }
    }

    /// <summary>
    /// The size of a layout has changed.
    /// </summary>
    public class VKeyboardLayoutSizeEventArgs : VKeyboardLayoutEventArgs
    {
        /// <summary>
        /// New width of the layout.
        /// </summary>
        public readonly int Width;
        /// <summary>
        /// New height of the layout.
        /// </summary>
        public readonly int Height;

        internal VKeyboardLayoutSizeEventArgs( VKeyboard kb, VKeyboardLayout l, int width, int height )
            : base( kb, l )
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Event concerning a zone of a layout.
    /// </summary>
    public class VKeyboardLayoutZoneEventArgs : VKeyboardEventArgs
    {
        internal VKeyboardLayoutZoneEventArgs( VKeyboard kb )
            : base( kb )
        {
        }
    }
}
