using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using System.Windows.Forms;
using CVK.Services;
using Timer = System.Timers.Timer;


namespace PRIVOLIA.StandardPlugins.TurboScrollPlugin
{
    /// <summary>
    /// This class handles the highlighting keys system
    /// </summary>
    [PRIVOLIAPluginInfo("{A84343CD-EC73-4af3-A2D7-A502A4B216AE}", 
        DefaultPluginStatus=PRIVOLIAPluginStatus.Disabled, 
        Version = "0.1", Categories = new string[] { "Accessibility" })]
    public class TurboScrollPlugin : CVKPluginBase
    {
        #region Attributes
        // Timer is System.Timers.Timer, so the Elapsed handler runs on a thread-pool thread, not
        // on the UI thread.
        Timer _timer;
        List<VKey> _table;
        // Index into _table of the highlighted key. It only grows going right and only shrinks
        // going left, and it is reduced modulo _table.Count on each read.
        int _currentIndex;

        /// <summary>
        /// Boolean which says whether the direction of the focus cursor is to the right
        /// </summary>
        bool _directionRight;

        /// <summary>
        /// This variable handles the temporality of the touch being pressed on the multi-touch screen
        /// </summary>
        DateTime _lastMouseDown;

        /// <summary>
        /// This variable handles the temporality of the keyboard contact or the mouse contact
        /// </summary>
        DateTime _lastWork;
        #endregion

        #region Services

        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public IPointerDeviceDriver PointerDeviceDriver
        {
            get { return _PointerDeviceDriver; }
            set { _PointerDeviceDriver = value; }
        }

        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public IKeyHighLighterService HighLighter
        {
            get { return _highLighter; }
            set { _highLighter = value; }
        }

        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public IKeyboardListenerService KeyboardListenerService
        {
            get { return _keyboardListener; }
            set { _keyboardListener = value; }
        }

        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public ILogService LogService
        {
            get { return _logger; }
            set { _logger = value; }
        }

        #endregion

        #region Properties

        private Int32 FastSpeed
        {
            get
            {
                // This cast throws if "fastSpeed" is missing, so InitConfig must run before the
                // first read.
                return (Int32)Proxy.Config.User["fastSpeed"];
            }
        }
        private Int32 LowSpeed
        {
            get
            {
                return (Int32)Proxy.Config.User["lowSpeed"];
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Here we initialize configuration: the default values are added if they are missing, and the keys of the current keyboard are indexed if not already done.
        /// </summary>
        internal void InitConfig()
        {
            AddLogLine("initialize configuration");

            // TryAdd keeps any value already stored, so these defaults only fill keys that are
            // missing. For example, the scan steps every 250 ms when fast and every 750 ms when
            // slow.
            Proxy.Config.User.TryAdd("fastSpeed", 250);
            Proxy.Config.User.TryAdd("lowSpeed", 750);
            Proxy.Config.User.TryAdd("longClickDuration", 1000);
            Proxy.Config.User.TryAdd("MouseActivated", true);
            Proxy.Config.User.TryAdd("KeyContacter", Keys.Space);

            // Give a number (index) to each key of a zone if not already done
            if (!Proxy.Config[CVKContext.CurrentKeyboard].Contains("isInit"))
            {
                // Numbering runs across all zones in turn, so indices are unique across the whole
                // keyboard. Two zones of 10 and 5 keys give 0..9 and then 10..14.
                int index = 0;

                foreach (VKeyboardZone zone in CVKContext.CurrentKeyboard.Zones)
                    foreach (VKey key in zone.Keys)
                    {
                        Proxy.Config[key]["index"] = index;
                        index++;
                    }

                Proxy.Config[CVKContext.CurrentKeyboard]["isInit"] = true;
            }
        }

        /// <summary>
        /// Starts the program
        /// </summary>
        public override void Start()
        {
            _directionRight = true;
            _table = new List<VKey>();

            // InitConfig must run before LoadKeys, because LoadKeys only keeps keys that already
            // have an "index".
            InitConfig();

            LoadKeys(); // fill the list "_table"

            // Subscribe to the events of the pointer driver
            if (_PointerDeviceDriver != null
                && (Boolean)Proxy.Config.User["MouseActivated"])
            {
                _PointerDeviceDriver.PointerButtonDown += new PointerDeviceEventHandler(_PointerDeviceDriver_PointerButtonDown);
                _PointerDeviceDriver.PointerButtonUp += new PointerDeviceEventHandler(_PointerDeviceDriver_PointerButtonUp);
            }

            if (_keyboardListener != null)
                _keyboardListener.KeyDown += new EventHandler<KeyHookEventArgs>(_keyboardListener_KeyDown);

            // parameterize the timer
            _timer = new Timer();
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Interval = FastSpeed;
            _timer.Enabled = true;

            // Starting at -1 makes the first rightward tick pre-increment to 0, so the first key
            // is highlighted first.
            _currentIndex = -1;

            AddLogLine("Correct Start");
        }

        /// <summary>
        /// Stops the program
        /// </summary>
        public override void Stop()
        {
            // Unsubscribe from the events of the keyboard
            if (_keyboardListener != null)
                _keyboardListener.KeyDown -= new EventHandler<KeyHookEventArgs>(_keyboardListener_KeyDown);

            // Unsubscribe from the events of the pointer driver
            if (_PointerDeviceDriver != null)
            {
                _PointerDeviceDriver.PointerButtonDown -= new PointerDeviceEventHandler(_PointerDeviceDriver_PointerButtonDown);
                _PointerDeviceDriver.PointerButtonUp -= new PointerDeviceEventHandler(_PointerDeviceDriver_PointerButtonUp);
            }

            // The timer is disabled before it is unhooked and nulled. A tick that is already in
            // flight can still run after this point.
            _timer.Enabled = false;
            _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
            _timer = null;

            // Start resets _currentIndex to -1 anyway, so this value is not relied on.
            _currentIndex = 0;
            _table = null;

            AddLogLine("Correct Stop");
        }

        #endregion

        #region Util functions

        /// <summary>
        /// Fill the list of keys on which the highlighting applies.
        /// This list of keys will be sorted according to their index inside the configuration file.
        /// </summary>
        private void LoadKeys()
        {
            foreach (VKeyboardZone zone in CVKContext.CurrentKeyboard.Zones)
                foreach (VKey key in zone)
                {
                    if (Proxy.Config[key]["index"] != null)
                        _table.Add(key);
                }

            // The comparer casts each key's "index" to int, so every key kept here must have an
            // integer index.
            _table.Sort(new KeyIndexComparer(Proxy.Config));
        }

        #endregion

        #region Events functions

        /// <summary>
        /// This event handler says what it does when the timer elapsed (when it reaches the speed defined in one of his direction).
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_directionRight)
            {
                List<VKey> keys = new List<VKey>();
                // The key is pre-incremented and then taken modulo Count, so the scan wraps. With
                // 5 keys, index 4 goes to 5, which reads key 0. The index itself keeps growing
                // without bound.
                keys.Add(_table[++_currentIndex % _table.Count]);
                _highLighter.SetKeysToHighlight(keys);
            }
            else
            {
                List<VKey> keys = new List<VKey>();
                // Before stepping left, an index of zero or below is lifted by Count, so the
                // decrement never gives a negative modulo. With 5 keys, 0 becomes 5, then 4, which
                // reads the last key.
                _currentIndex = _currentIndex <= 0 ? _currentIndex + _table.Count : _currentIndex;
                keys.Add(_table[--_currentIndex % _table.Count]);

                _highLighter.SetKeysToHighlight(keys);
            }
        }

        /// <summary>
        /// This event handler handles the pressure on the mouse or on the touchscreen (or the other device selected)
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        void _PointerDeviceDriver_PointerButtonDown(object sender, PointerDeviceEventArgs e)
        {

            _lastMouseDown = DateTime.Now;
        }

        /// <summary>
        /// This event handler handles the release of the touch which was being pressed before on the mouse or on the touchscreen (or the other device selected)
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        void _PointerDeviceDriver_PointerButtonUp(object sender, PointerDeviceEventArgs e)
        {

            // A release before longClickDuration ms counts as a short click and acts like the
            // switch key. A longer hold is handled in the else branch below.
            if (DateTime.Now - _lastMouseDown < new TimeSpan(0, 0, 0, 0, (int)Proxy.Config.User["longClickDuration"]))
            {
                Work();
            }
            else
            {
                // On a long press while going right, the scan restarts from the first key. While
                // going left, it drops back to a fast rightward scan without typing anything.
                if (_directionRight)
                    _currentIndex = -1;
                else
                {
                    _directionRight = true;
                    _timer.Interval = FastSpeed;
                }
            }
        }

        /// <summary>
        /// This event handler handles the pressure on the key of the keyboard driver selected in the editor
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        void _keyboardListener_KeyDown(object sender, KeyHookEventArgs e)
        {
            // The first comparison uses DateTime.MinValue, so the first key press always passes
            // the 100 ms check.
            TimeSpan ts = (DateTime.Now - _lastWork);

            // Presses of the switch key less than 100 ms after the last Work call are ignored,
            // which debounces a held or bouncing switch.
            if (e.KeyCode == (Keys)Proxy.Config.User["KeyContacter"]
                && ts.TotalMilliseconds > 100)
            {
                // Cancel keeps the switch key from reaching the focused application.
                e.Cancel = true;
                Work();
            }
        }
        /// <summary>
        /// Slows down and reverses the cursor, or activates the highlighted key and resumes the fast scan
        /// </summary>
        private void Work()
        {
            // Work is a two-step toggle. The first call slows the scan and reverses it. The second
            // call types the key currently highlighted and resumes the fast scan to the right.
            _lastWork = DateTime.Now;
            if (_directionRight)
            {
                _timer.Interval = LowSpeed;
                _directionRight = false;
            }
            else // false
            {
                try
                {
                    // The key is pressed and then released. Any exception from the key is logged
                    // and not rethrown, so the scan still returns to fast right.
                    _table[(_currentIndex) % _table.Count].Push();
                    _table[(_currentIndex) % _table.Count].Release(true);
                }
                catch (Exception ex)
                {
                    AddLogLine(ex.ToString());
                }

                _directionRight = true;
                _timer.Interval = FastSpeed;
            }
        }

        #endregion
        #region Services startup testing!
        IPointerDeviceDriver _PointerDeviceDriver;
        IKeyHighLighterService _highLighter;
        IKeyboardListenerService _keyboardListener;
        ILogService _logger;


        internal void AddLogLine(string str)
        {
            // Each log line is prefixed with the plugin's public name and a tab. Nothing is
            // written when no log service was injected.
            string prefix = Proxy.PluginInfo.PublicName + "\t";
            if (_logger != null)
                _logger.AddLogLine(prefix + str);
        }
        #endregion
    }
}
