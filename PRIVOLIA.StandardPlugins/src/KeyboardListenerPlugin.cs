using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Reports the keys pressed in the windows of this program (their keyboard messages); a key
    /// whose <see cref="KeyHookEventArgs.Cancel"/> is set goes no further.
    /// </summary>
    [PRIVOLIAPluginInfo("{3B78EE16-16BE-458D-A249-C4724724B182}", PublicName = "Keyboard Listener",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class KeyboardListenerPlugin : CVKPluginBase, IKeyboardListenerService, IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        public event EventHandler<KeyHookEventArgs> KeyDown;

        public override void Start()
        {
            Application.AddMessageFilter(this);
        }

        public override void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if ((m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN) && KeyDown != null)
            {
                KeyHookEventArgs e = new KeyHookEventArgs((Keys)(int)m.WParam & Keys.KeyCode);
                KeyDown(this, e);
                // A filtered message is neither translated nor dispatched.
                return e.Cancel;
            }
            return false;
        }
    }
}
