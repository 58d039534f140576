using System;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// A splash window shown while the plugins are discovered and the context loads.
    /// </summary>
    public class CVKLoadingForm : Form
    {
        private CVKContext _ctx;
        private Label loadingLabel;

        public CVKLoadingForm(CVKContext ctx)
        {
            _ctx = ctx;
            loadingLabel = new Label();
            loadingLabel.Dock = DockStyle.Fill;
            loadingLabel.TextAlign = ContentAlignment.MiddleCenter;
            loadingLabel.Text = "Loading...";
            Controls.Add(loadingLabel);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 80);
            ShowInTaskbar = false;
            _ctx.PluginManager.PluginDiscovered += OnPluginDiscovered;
        }

        void OnPluginDiscovered(PluginDiscoveredEventArgs e)
        {
            // Start-up runs before any message loop, so the window is painted here, once per plugin.
            loadingLabel.Text = "Loading " + e.Info.Info.PublicName + "...";
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _ctx.PluginManager.PluginDiscovered -= OnPluginDiscovered;
            base.Dispose(disposing);
        }
    }
}
