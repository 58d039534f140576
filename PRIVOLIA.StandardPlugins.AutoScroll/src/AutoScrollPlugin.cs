/*
 * Drives switch-access scanning over the current virtual keyboard. A System.Timers timer lights
 * one key group after another, a user action picks the lit group, then the timer lights that
 * group's keys one at a time and a second action presses the lit key. Start seeds user-config
 * defaults, builds the table from group name to keys, subscribes to pointer and keyboard-hook
 * events as configured, and starts the timer; Stop undoes this and clears the state. OnTimedEvent
 * advances _level, _currentZone, _keyEnumerator and _currentNbrScrollLigne, while Work and the
 * long-click branch of OnMouseUp move the same state between group level and key level.
 */
using System;
using System.Timers;
using System.Collections;
using System.Collections.Generic;

using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
	[PRIVOLIAPluginInfo("{DD7B7833-2A9B-453E-85C0-643593030D95}", PublicName = "AutoScroll",
		Version = "1.0", Categories = new string[] { "Accessibility" })]
	public class  AutoScrollPlugin : CVKPluginBase
	{
        #region Services
        // The pointer driver and highlighter are used without null checks, while the keyboard
        // listener and logger are optional and are null-checked before use.
        [ServiceAttribute(Requires = PluginRequirements.MustExistAndRun)]
        public IPointerDeviceDriver PointerDeviceDriver
        {
            get { return _PointerDeviceDriver; }
            set { _PointerDeviceDriver = value; }
        }

        [ServiceAttribute(Requires = PluginRequirements.MustExistAndRun)]
        public IKeyHighLighterService HighLighter
        {
            get { return _highLighter; }
            set { _highLighter = value; }
        }

        [ServiceAttribute(Requires = PluginRequirements.OptionalTryStart)]
        public IKeyboardListenerService KeyboardListener
        {
            get { return _keyboardListener; }
            set { _keyboardListener = value; }
        }

        [ServiceAttribute(Requires = PluginRequirements.OptionalTryStart)]
        public ILogService LogService
        {
            get { return _logger; }
            set { _logger = value; }
        }
        #endregion

        #region Properties
        // These properties read the user config on every access, so a changed value is seen at its
        // next use. Each cast requires the stored value to be a boxed int, or a Keys value for
        // KeyContacter.
        int Interval
        {
            get { return (int)Proxy.Config.User["AutoScrollInterval"]; }
        }

        int NbrScrollLigne
        {
            get { return (int)Proxy.Config.User["NbrScrollLigne"]; }
        }

        // 0 acts on button down, 1 acts on a short button release, and 2 leaves pointer events
        // unsubscribed.
        int ListenMouseDown
        {
            get { return (int)Proxy.Config.User["ListenMouseDown"]; }
        }

        System.Windows.Forms.Keys KeyContacter
        {
            get { return (System.Windows.Forms.Keys)Proxy.Config.User["KeyContacter"]; }
        }

        int FirstKeyDuration
        {
            get { return (int)Proxy.Config.User["FirstKeyDuration"]; }
        }

        // Threshold in milliseconds: in OnMouseUp, a button held at least this long counts as a
        // long click.
        int DurationLongClick
        {
            get { return (int)Proxy.Config.User["DurationLongClick"]; }
        }
        #endregion
        #region Ini Config
        // Called first in Start so the properties above find values. Intervals are in
        // milliseconds, and a KeyContacter of Keys.None turns off the keyboard switch.
        internal void IniConfig()
        {
            Proxy.Config.User.TryAdd("AutoScrollInterval", 1000);
            Proxy.Config.User.TryAdd("NbrScrollLigne", 2);
            Proxy.Config.User.TryAdd("ListenMouseDown", 1);
            Proxy.Config.User.TryAdd("KeyContacter", System.Windows.Forms.Keys.None);
            Proxy.Config.User.TryAdd("FirstKeyDuration", 1500);
            Proxy.Config.User.TryAdd("DurationLongClick", 1000);
        }
        #endregion
        #region Start & Stop
		public override void Start()
		{
            IniConfig();
            LoadZonesAndKeys();

            if (ListenMouseDown != 2)
            {
                _PointerDeviceDriver.PointerButtonDown += new PointerDeviceEventHandler(OnMouseDown);
                _PointerDeviceDriver.PointerButtonUp += new PointerDeviceEventHandler(OnMouseUp);
            }
            if (KeyboardListener != null && KeyContacter !=  System.Windows.Forms.Keys.None)
            {
                _keyboardListener.KeyDown += new EventHandler<KeyHookEventArgs>(_keyboardListener_KeyDown);
            }

            _timer = new System.Timers.Timer();

            _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            _timer.Interval = Interval;
            _timer.Enabled = true;

            // Starting at -1 makes the first group-level tick move to index 0 and light the first
            // group.
            _currentZone = -1;

            AddLogLine("Correct Start");
		}
        
        // Unsubscribing with new delegate instances works because delegates compare equal when
        // they share the same target and method. Stop resets _currentZone to 0, and the next Start
        // sets it back to -1.
        public override void Stop()
        {
            _highLighter.SetKeysToHighlight(new List<VKey>());

            if (ListenMouseDown != 2)
            {
                _PointerDeviceDriver.PointerButtonDown -= new PointerDeviceEventHandler(OnMouseDown);
                _PointerDeviceDriver.PointerButtonUp -= new PointerDeviceEventHandler(OnMouseUp);
            }

            if (KeyboardListener != null)
            {
                _keyboardListener.KeyDown -= new EventHandler<KeyHookEventArgs>(_keyboardListener_KeyDown);
            }

            _timer.Stop();
            _timer.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
            _timer = null;
 
            _table = null;
            _level = 0;
            _currentZone = 0;
            _keyEnumerator = null;
            _zones = null;
            AddLogLine("Correct Stop");
        }
        #endregion

        #region Init Lists
        // On the first run for a keyboard with no "GroupsName" entry, every key is tagged with its
        // zone's name and the distinct zone names are stored on the keyboard config. Later runs
        // reuse that stored list. The table is then built from each key's own GroupName, so a name
        // edited in the editor panel moves the key to another group. Example: zones A{q,w} and
        // B{e} give the table A→[q,w], B→[e] and the list [A,B].
        private void LoadZonesAndKeys()
        {
            _table = new Hashtable();

            if (!Proxy.Config[PRIVOLIAContext.CurrentKeyboard].Contains("GroupsName"))
            {
                AddLogLine("Any groups name present in dictionnary");

                _zones = new List<string>();

                // Find the zones' name in the Keyboard, for each key in a zone, add in dictionnary GroupName->VKEy
                foreach (VKeyboardZone zone in PRIVOLIAContext.CurrentKeyboard.Zones)
                {
                    foreach (VKey key in zone)
                    {
                        Proxy.Config[key]["GroupName"] = zone.Name;
                        if (!_zones.Contains(zone.Name))
                        {
                            _zones.Add(zone.Name);
                        }
                    }
                }
                // Tag the keaboard with  "GroupsName" -> Zone1, Zone2...ZoneX
                // This prevent searching keys's groupe for everykey in keyboard
                // Instead of scaning the zone, we know what zone we have to browse for every keyboard
                Proxy.Config[PRIVOLIAContext.CurrentKeyboard]["GroupsName"] = _zones;
            }

            string zoneName;
            List<VKey> vkeys;
            foreach (VKeyboardZone zone in PRIVOLIAContext.CurrentKeyboard.Zones)
            {
                foreach (VKey key in zone)
                {
                    zoneName = (string)Proxy.Config[key]["GroupName"];
                    // Keys with no GroupName are left out of the table and are never highlighted.
                    if ( zoneName != null)
                    {

                        if (!_table.ContainsKey(zoneName))
                        {
                            AddLogLine("Zone " + zoneName + " create");
                            vkeys = new List<VKey>();
                            vkeys.Add(key);

                            _table.Add(zoneName, vkeys);
                            AddLogLine("key " + key.DisplayLabel + " add");
                        }
                        else
                        {
                            vkeys = (List<VKey>)_table[zoneName];
                            vkeys.Add(key);
                            AddLogLine("key " + key.DisplayLabel + " add");
                        }
                    }
                }
            }

            // The stored list sets the group scan order, and it can name groups that have no entry
            // in the table.
            _zones = (List<string>)Proxy.Config[PRIVOLIAContext.CurrentKeyboard]["GroupsName"];
            AddLogLine("Zones and Key to Scroll loaded");
        }
        #endregion

        #region Action in Timer Tick
        // Interval is re-read on every tick. This also restores the normal period after a tick
        // that was lengthened to FirstKeyDuration.
        void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            if (_timer.Interval != Interval)
            {
                _timer.Interval = Interval;
            }

            switch (_level)
            {
                // Group level steps through the groups cyclically. With 3 groups, index 2 wraps to
                // 0 and -1 becomes 0.
                case 0:
                    if (_currentZone == _zones.Count - 1)
                    {
                        _currentZone = 0;
                    }
                    else
                    {
                        _currentZone++;
                    }

                    List<VKey> keysInZone = (List<VKey>)_table[_zones[_currentZone]];
                    _highLighter.SetKeysToHighlight(keysInZone);
                    break;
                
                // Key level. _currentZone is -1 here when Work selected a group before any group
                // tick had run, so group 0 is used.
                case -1:
                    if (_currentZone < 0) { _currentZone =0; }

                    List<VKey> keysInChosenZone = (List<VKey>)_table[_zones[_currentZone]];

                    // This skips listed groups that have no keys, wrapping from the last group to
                    // the first. When no listed group has keys, the scan stays at group level.
                    int skipped = 0;
                    while (keysInChosenZone == null)
                    {
                        if (skipped++ == _zones.Count) { _level = 0; return; }
                        keysInChosenZone = (List<VKey>)_table[_zones[_currentZone = (_currentZone + 1) % _zones.Count]];
                    }

                    // The enumerator is created on the first key tick in a group and set back to
                    // null whenever the scan leaves key level.
                    if (_keyEnumerator == null)
                    {
                        _keyEnumerator = keysInChosenZone.GetEnumerator();
                    }

                    // After the last key, the enumerator restarts at the first key.
                    if (!_keyEnumerator.MoveNext())
                    {
                        _keyEnumerator.Reset();
                        _keyEnumerator.MoveNext();
                    }

                    List<VKey> keys = new List<VKey>();
                    keys.Add((VKey)_keyEnumerator.Current);
                    _highLighter.SetKeysToHighlight(keys);
                    
                    // Each time the last key is lit, one pass is counted; after NbrScrollLigne
                    // passes the scan goes back to group level. With NbrScrollLigne 2, the counter
                    // goes 0→1 on the first pass and the level changes on the second. A value of 1
                    // or less exits after one pass.
                    if (keysInChosenZone[keysInChosenZone.Count-1] == keys[0])
                    {
                        if (_currentNbrScrollLigne < NbrScrollLigne-1)
                        {
                            _currentNbrScrollLigne++;
                        }
                        else
                        {
                            _level++;
                            _keyEnumerator = null;
                            _currentNbrScrollLigne = 0;
                        }
                    }
                    // Lighting the first key of a group lengthens this one interval. After a level
                    // change the enumerator is null, so a one-key group does not get the longer
                    // delay on the tick that leaves it.
                    if (_keyEnumerator!=null && _keyEnumerator.Current == keysInChosenZone[0])
                    {
                        _timer.Interval = FirstKeyDuration;
                    }
                    break;
            }
        }
        #endregion
        #region Work
        // At group level, Work selects the lit group by moving to key level. At key level with a
        // key lit, it presses that key when the key's mode matches the keyboard's current mode,
        // then returns to group level with _currentZone at -1 so the next tick lights the first
        // group. At key level before any key is lit, it only logs.
        void Work()
        {
            AddLogLine("action declenching on level " + _level);

            _lastWork = DateTime.Now;

            if (_level == 0)
            {
                _level--;
                return;
            }
            if (_keyEnumerator != null)
            {
                VKey key = (VKey)_keyEnumerator.Current;

                if (key.Current.Mode == PRIVOLIAContext.CurrentKeyboard.CurrentMode.ToString())
                {
                    if (ListenMouseDown == 0) // Work on Mouse Down Event
                    {
                        key.Pressed();
                    }
                    else // Work on Mouse Down Up
                    {
                        key.Push();
                        key.Release(true);
                    }
                    AddLogLine( key.DisplayLabel+" is pressed");
                }
                
                _keyEnumerator = null;
                _currentNbrScrollLigne = 0;
                _currentZone = -1;
                _level++;
            }
        }
        #endregion

        #region Events Handlers
        void OnMouseDown(object sender, PointerDeviceEventArgs e)
        {
            _lastMouseDown = DateTime.Now;

            if (ListenMouseDown == 0)
            {
                Work();
            }
        }

        // A release under DurationLongClick ms is a click and triggers Work in mode 1. A longer
        // hold backs out one step, and in mode 0 this happens after Work already ran on the button
        // down. With 1000 ms, a 400 ms hold clicks and a 1200 ms hold backs out.
        void OnMouseUp(object sender, PointerDeviceEventArgs e)
        {
            if ((DateTime.Now - _lastMouseDown) < new TimeSpan(0, 0, 0, 0, DurationLongClick))
            {
                if (ListenMouseDown == 1)
                {
                    Work();
                }
            }
            else//long clic
            {
                _keyEnumerator = null;
                _currentNbrScrollLigne = 0;
                // Steps back one group, so the next tick highlights that group again, or enters it
                // again when already at key level. At -1 no group is lit yet, and the next tick
                // starts from the first one.
                if (_currentZone >= 0) _currentZone--;
                if (_level < 0)
                {
                    _level++;
                }
            }
        }

        // Keys other than KeyContacter pass through unchanged.
        void _keyboardListener_KeyDown(object sender, KeyHookEventArgs e)
        {
            if (e.KeyCode == KeyContacter)
            {
                // Only the switch key is kept from the focused window.
                e.Cancel = true;
                Work();
            }
        }
        #endregion

        #region Log
        // Lines are prefixed with the plugin's public name and a tab, and are dropped when no log
        // service is present.
        internal void AddLogLine(string str)
        {
            string formatedStr = this.Proxy.PluginInfo.PublicName + "\t" + str;
            if (_logger != null)
            {
                _logger.AddLogLine(formatedStr);
            }
        }
        #endregion

        #region Members
        private IPointerDeviceDriver _PointerDeviceDriver;

        private IKeyHighLighterService _highLighter;
        private IKeyboardListenerService _keyboardListener;
        private ILogService _logger;

        private System.Timers.Timer _timer;

        // Maps each group name (string) to its List<VKey>, rebuilt on each Start.
        private Hashtable _table;
        // Walks the chosen group's key list. Null means no key is lit at key level.
        private IEnumerator _keyEnumerator;

        //_level == 0 is dedicated for scroll in zone
        //_level == -1 to browse all keys says in a zone
        //this value is an indicator for the scroll's status
        private int _level;

        //_currentZone is the number of the current zone in the keyboard
        private int _currentZone;

        //_currentNbrScrollLigne is a booster which indicate the number of knew keys's ligne needs to be scrolled
        private int _currentNbrScrollLigne;

        //_lastMouseDown is a DateTime for test if the user held down the mouse button too long 
        private DateTime _lastMouseDown;
        
        //_lastWork is the DateTime of the last action
        private DateTime _lastWork;

        // Group names in scan order, indexed by _currentZone.
        private List<string> _zones;
        #endregion

    }
}
