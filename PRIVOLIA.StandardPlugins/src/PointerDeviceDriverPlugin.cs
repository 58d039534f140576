using System;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Reports the pointer buttons pressed and released on the windows of this program (their
    /// mouse messages) and hands simulated presses to the operating system's input.
    /// </summary>
    [PRIVOLIAPluginInfo("{A65F9645-721B-4DFD-9592-590453F66BC6}", PublicName = "Pointer Device Driver",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class PointerDeviceDriverPlugin : CVKPluginBase, IPointerDeviceDriver, IMessageFilter
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;

        public event PointerDeviceEventHandler PointerButtonDown;

        public event PointerDeviceEventHandler PointerButtonUp;

        public override void Start()
        {
            Application.AddMessageFilter(this);
        }

        public override void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        public void SimulateButtonDown(ButtonInfo buttonInfo, string extraInfo)
        {
            InputSimulator.SimulateButton(buttonInfo, true, Cursor.Position);
        }

        public void SimulateButtonUp(ButtonInfo buttonInfo, string extraInfo)
        {
            InputSimulator.SimulateButton(buttonInfo, false, Cursor.Position);
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN: Raise(PointerButtonDown, ButtonInfo.Left); break;
                case WM_LBUTTONUP: Raise(PointerButtonUp, ButtonInfo.Left); break;
                case WM_RBUTTONDOWN: Raise(PointerButtonDown, ButtonInfo.Right); break;
                case WM_RBUTTONUP: Raise(PointerButtonUp, ButtonInfo.Right); break;
            }
            // The messages go on to their windows.
            return false;
        }

        private void Raise(PointerDeviceEventHandler handler, ButtonInfo button)
        {
            if (handler != null)
            {
                Point p = Control.MousePosition;
                // The extra info is the one the simulated presses of the callers carry: "Right"
                // for the right button, empty for the left one.
                handler(this, new PointerDeviceEventArgs(p.X, p.Y, button, button == ButtonInfo.Right ? "Right" : String.Empty));
            }
        }
    }
}
