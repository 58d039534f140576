using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Records the keys to highlight and raises <see cref="HighLighted"/> with them on the UI
    /// thread, whatever thread (a scanner's timer) asked for them.
    /// </summary>
    [PRIVOLIAPluginInfo("{EA7CC31E-53EF-4F76-A33C-EBFF552D372A}", PublicName = "Key Highlighter",
        Version = "1.0", Categories = new string[] { "Advanced" })]
    public class KeyHighLighterPlugin : CVKPluginBase, IKeyHighLighterService
    {
        /// <summary>
        /// The shortest time in milliseconds a highlight is meant to be shown: scanners step no faster.
        /// </summary>
        private const int TIMELIMIT = 100;

        private Control _uiThread;
        private IList<VKey> _keysHighLighted = new List<VKey>();

        public event HighLightedEventHandler HighLighted;

        public int TimeLimit
        {
            get { return TIMELIMIT; }
        }

        public IList<VKey> KeysHighLighted
        {
            get { return _keysHighLighted; }
        }

        public override void Start()
        {
            // Made on the UI thread, which starts the plugins: HighLighted is raised through it.
            _uiThread = new Control();
            _uiThread.CreateControl();
        }

        public override void Stop()
        {
            _uiThread.Dispose();
            _uiThread = null;
        }

        public bool SetKeysToHighlight(IList<VKey> keys)
        {
            // A copy, since callers go on changing their lists; null clears the highlight as an
            // empty list does.
            _keysHighLighted = keys == null ? new List<VKey>() : new List<VKey>(keys);
            HighLightedEventArgs e = new HighLightedEventArgs(_keysHighLighted);
            if (_uiThread.InvokeRequired)
                _uiThread.BeginInvoke(new HighLightedEventHandler(OnHighLighted), this, e);
            else
                OnHighLighted(this, e);
            return true;
        }

        private void OnHighLighted(object sender, HighLightedEventArgs e)
        {
            if (HighLighted != null)
                HighLighted(sender, e);
        }
    }
}
