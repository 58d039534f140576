/*
 * Shares one Windows Forms timer among plugins: the constructor sets its interval and wires it
 * once, Start and Stop only start and stop it, and each tick is raised again as Tick.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// A timer shared by the plugins: raises <see cref="Tick"/> on the UI thread every 100 ms
    /// while it runs.
    /// </summary>
    [PRIVOLIAPluginInfo("{C8E90716-7541-4B87-91D2-2BC5145B2157}", PublicName = "Common Timer",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class CommonTimerPlugin : CVKPluginBase, ICVKCommonTimer
    {
        // A Windows Forms timer raises its Tick through the message loop, so handlers run on the
        // UI thread.
        private Timer _timer = new Timer();

        public event EventHandler Tick;

        public CommonTimerPlugin()
        {
            _timer.Interval = 100;
            _timer.Tick += OnTick;
        }

        public override void Start()
        {
            _timer.Start();
        }

        public override void Stop()
        {
            _timer.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // The plugin, not the timer, is passed as sender; with no subscriber the tick is
            // dropped.
            if (Tick != null)
                Tick(this, e);
        }
    }
}
