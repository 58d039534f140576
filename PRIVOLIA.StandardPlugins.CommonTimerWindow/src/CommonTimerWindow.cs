/*
 * Shows a window while the plugin runs and drives it from two optional services. Start creates and
 * shows the form, hooks Timer_Tick to the timer's Tick and SetPink to its implementation's Stoped
 * event, and Stop removes both and then closes and disposes the form. Each tick shifts the
 * background color, Stoped turns it pink, and each Started event from the send-key implementation
 * moves the window 50 pixels right. Timer must be set before Start, because Start reads Timer.Tick
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;
using PRIVOLIA.StandardPlugins.CommonTimerWindow.Resources;

namespace PRIVOLIA.StandardPlugins.CommonTimerWindow {
    [PRIVOLIAPluginInfo("{62C9697A-95A1-475e-AFDE-1094B018382A}",
        Version = "1.0", Categories = new[] { "Advanced" })]
    public class CommonTimerWindow : CVKPluginBase {

        private CVK.Services.ICVKCommonTimer _timer;
        private CVK.Services.ISendKeyCommandHandlerService _sendKey;
        private Form _form;
        private Random _randomizer = new Random();

        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public ICVKCommonTimer Timer
        {
            set
            {
                _timer = value;
            }

            get
            {
                return _timer;
            }
        }

        [Service(Requires = PluginRequirements.Optional)]
        public ISendKeyCommandHandlerService SendKey {
            set {
                // Handlers sit on the implementation behind the proxy, so removal uses the same
                // GetImplementation lookup on the old value before it is replaced.
                if(_sendKey != null && value == null) {
                    ((ICVKLivePlugin)Proxy).Stub.GetImplementation(_sendKey).Started -= IncrementLocation;
                }
                _sendKey = value;
                if(_sendKey != null) {
                    ((ICVKLivePlugin)Proxy).Stub.GetImplementation(_sendKey).Started += IncrementLocation;
                }
            }
            get {
                return _sendKey;
            }
        }

        public override void Start()
        {
            _form = new Form();
            _form.Text = Resources.CommonTimerWindow.FormTitle;
            _form.Show();
            Timer.Tick += Timer_Tick;
            ((ICVKLivePlugin)Proxy).Stub.GetImplementation(_timer).Stoped += SetPink;
        }

        private void Timer_Tick( object sender, EventArgs e ) {
            Color c = _form.BackColor;
            // Red and green step by 3 and wrap, so R 254 becomes 257 % 256 = 1. Blue is random:
            // Next() is never negative, so % 256 gives 0 to 255.
            int r = c.R + 3;
            int g = c.G + 3;
            int b = _randomizer.Next();
            _form.BackColor = Color.FromArgb(r % 256, g % 256, b % 256);
        }

        public override void Stop()
        {
            // The timer is null once it was disabled while this window ran: nothing to remove.
            if(_timer != null) ((ICVKLivePlugin)Proxy).Stub.GetImplementation(_timer).Stoped -= SetPink;
            if(_timer != null) Timer.Tick -= Timer_Tick;
            _form.Close();
            _form.Dispose();
            // With the form null, SetPink and IncrementLocation ignore events raised after Stop.
            _form = null;
        }

        private void SetPink(object sender, EventArgs e) {
            if(_form != null) {
                _form.BackColor = Color.Pink;
            }
        }

        private void IncrementLocation(object sender, EventArgs e) {
            if(_form != null) {
                Point loc = _form.Location;
                loc.X = loc.X + 50;
                _form.Location = loc;
            }
        }
    }
}
