/*
 * Declares the radar service contract as two events. One event carries a pointer action and the
 * other carries a move direction. Each value comes in its own event arguments class with one
 * read-only property, which the constructor sets and which stays fixed afterwards.
 */
using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Turns the radar commands of the keys into pointer action and move requests.
    /// </summary>
    public interface IPointerDeviceRadarService : ICVKService
    {
        event PointerDeviceActionCommandEventHandler PointerDeviceRadarActionCommandSent;

        event PointerDeviceMoveCommandEventHandler PointerDeviceRadarMoveCommandSent;
    }

    /// <summary>
    /// Pointer actions the radar can perform.
    /// </summary>
    public enum PointerDeviceAction
    {
        /// <summary>
        /// Click is the first member, so it has the value 0 and is the default of an unset
        /// PointerDeviceAction; there is no separate value for no action.
        /// </summary>
        Click,
        DoubleClick,
        RightClick,
        RadarClick,
        DragClick,
        CrossClick
    }

    /// <summary>
    /// Directions the pointer can be moved in.
    /// </summary>
    public enum PointerDeviceDirections
    {
        /// <summary>
        /// None has the value 0, so an unset field of this type reads as None.
        /// </summary>
        None,
        MoveTop,
        MoveTopLeft,
        MoveTopRight,
        MoveBottom,
        MoveBottomLeft,
        MoveBottomRight,
        MoveLeft,
        MoveRight
    }

    public class PointerDeviceActionCommandEventArgs : EventArgs
    {
        public PointerDeviceActionCommandEventArgs(PointerDeviceAction action)
        {
            Action = action;
        }

        public PointerDeviceAction Action { get; private set; }
    }

    public class PointerDeviceMoveCommandEventArgs : EventArgs
    {
        public PointerDeviceMoveCommandEventArgs(PointerDeviceDirections direction)
        {
            Direction = direction;
        }

        public PointerDeviceDirections Direction { get; private set; }
    }

    public delegate void PointerDeviceActionCommandEventHandler(object sender, PointerDeviceActionCommandEventArgs e);

    public delegate void PointerDeviceMoveCommandEventHandler(object sender, PointerDeviceMoveCommandEventArgs e);
}
