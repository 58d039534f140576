/*
 * Repeats a held virtual key: a key-down starts a WinForms timer, each tick re-sends the key once
 * the configured delay has passed since the press, and a key-up stops the timer. Delay and repeat
 * mode are read on every tick, preferring the current keyboard's entries over the user-level ones
 * that LoadDefaultUserConfiguration seeds. Start must run before any key event, since it creates
 * the timer and hooks the current keyboard. Keyboard switches move the KeyDown/KeyUp hooks to the
 * new keyboard, and Stop unhooks them and disposes the timer.
 */
using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel.Plugin;
using System.Windows.Forms;
using PRIVOLIA.Kernel;


namespace PRIVOLIA.StandardPlugins.RepeaterPlugin
{
    [PRIVOLIAPluginInfo( "{2F01C819-0D9A-438d-AF3B-F115091FAB70}",
                     Categories = new string[] { "Accessibility" },
                     Version = "1.0",
                     DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart )]
    
    public class RepeaterPlugin : CVKPluginBase
    {
        #region Variables

        // This is the time of the key-down that began the current run, and each tick measures the
        // delay from it.
        private DateTime _firstCommandDateTime;
        private Timer _repeatingTimer;
        // Only the first key-down of a run sets this, so pressing another key during a run keeps
        // repeating the first one.
        private VKey _key;

        #endregion

        #region Properties

        // This is write-only: it changes the timer period directly and stores nothing in
        // configuration.
        public int RepetitionInterval
        {
            set
            {
                _repeatingTimer.Interval = value;
            }
        }

        // The keyboard entry wins when present. The unchecked cast of the user entry relies on
        // LoadDefaultUserConfiguration having added it.
        private int GetClosestInterval
        {
            get
            {
                if( Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "RepetitionInterval" ] != null )
                  return  (int)Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "RepetitionInterval" ];
                return (int) Proxy.Config.User[ "RepetitionInterval" ];
            }
        }
        private int GetClosestDelay
        {
            get
            {
                if( Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "DelayBeforeRepetition" ] != null )
                    return (int) Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "DelayBeforeRepetition" ];
                return (int) Proxy.Config.User[ "DelayBeforeRepetition" ];
            }
        }

        private bool GetClosestKeyConfiguration
        {
            get
            {
                if( Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "OnKeyDownRepeating" ] != null )
                    return (bool) Proxy.Config[ Proxy.CVKContext.CurrentKeyboard ][ "OnKeyDownRepeating" ];
                return (bool) Proxy.Config.User[ "OnKeyDownRepeating" ];
            }
        }
        #endregion

        #region Overrides

        // Seeds the defaults again for each new proxy, because the Closest getters cast the user
        // entries without null checks.
        protected override void OnProxyChanged()
        {
            LoadDefaultUserConfiguration();
        }
        #endregion

        #region Methods

        #region Configuration

        // This is called on proxy change, on keyboard switch and by the editor, so the fallback
        // entries exist before they are read.
        internal void LoadDefaultUserConfiguration()
        {
            Proxy.Config.User.TryAdd( "OnKeyDownRepeating", true );
            Proxy.Config.User.TryAdd( "DelayBeforeRepetition", 700 );
            Proxy.Config.User.TryAdd( "RepetitionInterval", 250 );
        }

        #endregion

        #region Start/Stop


        public override void Start()
        {
            _repeatingTimer = new Timer();
            // The interval is read only here, so an edited RepetitionInterval or a keyboard switch
            // does not change the period until the next Start or a RepetitionInterval assignment.
            _repeatingTimer.Interval = GetClosestInterval;
            _repeatingTimer.Tick += SendTheCommand;
            
            Proxy.CVKContext.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler( OnCurrentKeyboardChanged );
            // Only the keyboard that is current now gets hooked here; OnCurrentKeyboardChanged
            // hooks any later ones.
            RegistersOnKeyboard( Proxy.CVKContext.CurrentKeyboard );
        }

        public override void Stop()
        {
            // Must run before the timer is disposed so a late key event cannot start a disposed
            // timer. With no current keyboard, OnCurrentKeyboardChanged has already unregistered.
            if( Proxy.CVKContext.CurrentKeyboard != null ) UnRegistersFromKeyboard( Proxy.CVKContext.CurrentKeyboard );
            Proxy.CVKContext.CurrentKeyboardChanged -= new CurrentKeyboardChangedEventHandler( OnCurrentKeyboardChanged );
            _repeatingTimer.Tick -= SendTheCommand;
            _repeatingTimer.Dispose();
        }

        #endregion

        #region Register keyboard and Current keyboard Changed

        public void RegistersOnKeyboard( VKeyboard kb )
        {
            kb.KeyDown += new VKeyInteractionEventHandler( BeginRepeating );
            kb.KeyUp += new VKeyInteractionEventHandler( StopRepeating );
        }

        public void UnRegistersFromKeyboard( VKeyboard kb )
        {
            // Removal works with fresh delegates because delegates with the same target and method
            // compare equal.
            kb.KeyDown -= new VKeyInteractionEventHandler( BeginRepeating );
            kb.KeyUp -= new VKeyInteractionEventHandler( StopRepeating );
        }

        private void OnCurrentKeyboardChanged( object sender, CurrentKeyboardChangedEventArgs e )
        {
            // A repeat started on the old keyboard keeps running after unhooking until any KeyUp
            // on the new keyboard stops it.
            if( e.PreviousKeyboard != null )  UnRegistersFromKeyboard( e.PreviousKeyboard );
            if( e.CurrentKeyboard != null )
            {
                LoadDefaultUserConfiguration();
                RegistersOnKeyboard( e.CurrentKeyboard );
            }
        }
        #endregion

        /// <summary>
        /// The timer handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendTheCommand( object sender, EventArgs e )
        {
            // With the defaults of 700 and 250, ticks fire near 250, 500 and 750 ms after the
            // press. Only the 750 ms tick passes this check, so repeats start around 750 ms and
            // then follow every 250 ms.
            if( DateTime.Now - _firstCommandDateTime > new TimeSpan( 0, 0, 0, 0, GetClosestDelay ) )
            {
                // Both branches act on the key captured at key-down; the current configuration
                // chooses between Push and Pressed on each tick.
                if( GetClosestKeyConfiguration )
                    _key.Push();
                else
                    _key.Pressed();
            }
        }

        #region Key Down and Up

        /// <summary>
        /// The event handler that begins the repetition operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginRepeating( object sender, VKeyInteractionEventArgs e )
        {
            // While a run is active, further key-downs are ignored, so they neither restart the
            // delay nor switch the key.
            if( !_repeatingTimer.Enabled )
            {
                _repeatingTimer.Start();
                _firstCommandDateTime = DateTime.Now;
                _key = e.Key;
            }
        }

        /// <summary>
        /// The event handler that stops the repetition operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopRepeating( object sender, VKeyInteractionEventArgs e )
        {
            // Any key-up ends the run, not only the key-up of the key being repeated.
            if( _repeatingTimer.Enabled )
            {
                _repeatingTimer.Stop();
                _repeatingTimer.Enabled = false;
            }
        }

        #endregion

        #endregion
    }
}
