using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Reports the pointer's buttons and simulates button presses.
    /// </summary>
    public interface IPointerDeviceDriver : ICVKService
    {
        event PointerDeviceEventHandler PointerButtonDown;

        event PointerDeviceEventHandler PointerButtonUp;

        void SimulateButtonDown(ButtonInfo buttonInfo, string extraInfo);

        void SimulateButtonUp(ButtonInfo buttonInfo, string extraInfo);
    }

    /// <summary>
    /// Pointer buttons.
    /// </summary>
    public enum ButtonInfo
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// Carries the button, the cursor position on screen and extra driver information.
    /// </summary>
    public class PointerDeviceEventArgs : EventArgs
    {
        public PointerDeviceEventArgs(int x, int y, ButtonInfo buttonInfo, string extraInfo)
        {
            X = x;
            Y = y;
            ButtonInfo = buttonInfo;
            ExtraInfo = extraInfo;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public ButtonInfo ButtonInfo { get; private set; }
        public string ExtraInfo { get; private set; }
    }

    public delegate void PointerDeviceEventHandler(object sender, PointerDeviceEventArgs e);
}
