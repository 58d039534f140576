using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;
using System.Collections.Generic;
using PRIVOLIA.StandardPlugins.TurboScrollPlugin.Properties;

namespace PRIVOLIA.StandardPlugins.TurboScrollPlugin
{
    [PRIVOLIAPluginEditorInfo("{D6D9C441-4561-43ad-85B2-605D30973252}",
            EditorOf = "{A84343CD-EC73-4af3-A2D7-A502A4B216AE}",
            PublicName = "TurboScrollPluginEditorPanel",
            AvailableTypes = PRIVOLIATypeDescriptor.User,
            Categories = new string[] { "Editor" })]
    public class TurboScrollPluginEditor : CVKPluginEditorBase
    {
        TurboScrollUserPanel _userControl;
        bool _isRecording;
        List<VKey> _indexedKeys;
        IKeyHighLighterService _highLighter;
        ICommandManagerService _commandManager;
        Timer _timer;

        [Service(Requires = PluginRequirements.MustExistAndRun)]
        public IKeyHighLighterService HighLighter
        {
            get { return _highLighter; }
            set { _highLighter = value; }
        }
        [Service(Requires = PluginRequirements.MustExistAndRun)]
        public ICommandManagerService CommandManager
        {
            get { return _commandManager; }
            set { _commandManager = value; }
        }

        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            // CreatePanel makes sure defaults and indices exist before the controls read them,
            // since the casts below would otherwise fail.
            TurboScrollPlugin plugin = (TurboScrollPlugin)EditedProxy.Instance;
            plugin.InitConfig();

            _userControl = new TurboScrollUserPanel();

            _userControl.fastSpeedNumericUpDown.Value = (int)EditedProxy.Config.User["fastSpeed"];
            _userControl.lowSpeedNumericUpDown.Value = (int)EditedProxy.Config.User["lowSpeed"];
            _userControl.longClickNumericUpDown.Value = (int)EditedProxy.Config.User["longClickDuration"];
            _userControl.keysListComboBox.SelectedItem = (Keys)EditedProxy.Config.User["KeyContacter"];

            if ((Boolean)EditedProxy.Config.User["MouseActivated"])
                _userControl.mouseActivatedCheckBox.Checked = true;
            _userControl.recordButton.Click += new EventHandler(Recording);
            _userControl.fastSpeedNumericUpDown.LostFocus += new EventHandler(SpeedChanged);
            _userControl.lowSpeedNumericUpDown.LostFocus += new EventHandler(SpeedChanged);
            _userControl.longClickNumericUpDown.LostFocus += new EventHandler(longClickDurationChanged);
            _userControl.keysListComboBox.LostFocus += new EventHandler(keysListComboBox_LostFocus);
            _userControl.mouseActivatedCheckBox.LostFocus += new EventHandler(mouseActivatedCheckBox_LostFocus);

            Panel mainPanel = new Panel();
            mainPanel.Controls.Add(_userControl);
            mainPanel.Size = _userControl.Size;

            return mainPanel;
        }

        /// <summary>
        /// This event handler allows the recording of a new order of the keys.
        /// If the recording process start, the pressed keys will be highlighted one by one
        /// If the recording is stopped, it will save the modification in the configurations files.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void Recording(object sender, EventArgs e)
        {
            if (!_isRecording)
            {
                _userControl.recordButton.Text = Resources.recordButtonAfter;

                _indexedKeys = new List<VKey>();

                _commandManager.CommandSending += new CommandSendingEventHandler(_commandManager_CommandSending);
                Proxy.CVKContext.CurrentKeyboard.KeyPressed += new VKeyInteractionEventHandler(CurrentKeyboard_KeyPressed);

                // Recording wipes the keyboard config, including "isInit", and each key's config.
                // After this, only the keys pressed during the recording get an index.
                EditedProxy.Config[CVKContext.CurrentKeyboard].Clear();
                foreach (VKeyboardZone zone in CVKContext.CurrentKeyboard.Zones)
                {
                    foreach (VKey key in zone)
                        EditedProxy.Config[key].Clear();
                }

                _isRecording = true;

                // This is the Windows Forms Timer from System.Windows.Forms, so Tick runs on the
                // UI thread.
                _timer = new Timer();
                _timer.Tick += new EventHandler(_timer_Tick);
                // The timer re-applies the highlight at the highlighter's TimeLimit, so recorded
                // keys stay highlighted.
                _timer.Interval = _highLighter.TimeLimit;
                _timer.Start();

            }
            else
            {

                _timer.Stop();
                _timer.Tick -= new EventHandler(_timer_Tick);
                _timer.Dispose();

                _userControl.recordButton.Text = Resources.recordButtonBefore;

                Proxy.CVKContext.CurrentKeyboard.KeyPressed -= new VKeyInteractionEventHandler(CurrentKeyboard_KeyPressed);
                _commandManager.CommandSending -= new CommandSendingEventHandler(_commandManager_CommandSending);

                // "isInit" is set only when at least one key was recorded. With zero keys, the
                // next InitConfig numbers every key again in default order.
                if (_indexedKeys != null && _indexedKeys.Count > 0)
                    EditedProxy.Config[CVKContext.CurrentKeyboard]["isInit"] = true;

                _isRecording = false;
                _indexedKeys = null;
                // The loop retries until the highlighter accepts clearing all highlights.
                do
                {
                    // Reset
                } while (!_highLighter.SetKeysToHighlight(new List<VKey>()));
            }
        }

        /// <summary>
        /// This event handler cancel all the commands which can be sent when the "record" process is on
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _commandManager_CommandSending(object sender, CommandSendingEventArgs e)
        {
            // While recording, every outgoing command is cancelled, so pressing keys only records
            // their order and types nothing.
            e.Canceled = true;
        }

        /// <summary>
        /// This event handler ensures that each pressed key will be highlighted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _timer_Tick(object sender, EventArgs e)
        {
            // Highlights are re-sent only when fewer keys are lit than the recorded count plus
            // one.
            if (_highLighter.KeysHighLighted.Count < _indexedKeys.Count + 1)
                _highLighter.SetKeysToHighlight(_indexedKeys);
        }

        /// <summary>
        /// This event handler allows to get each pressed key and to add to a list.
        /// Also, it requests to highlight all the pressed keys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CurrentKeyboard_KeyPressed(object sender, VKeyInteractionEventArgs e)
        {
            // A key gets the current count as its index, so the first key pressed is 0. If a key
            // is pressed twice, its index becomes the later position, while it still appears twice
            // in the highlight list.
            EditedProxy.Config[e.Key]["index"] = _indexedKeys.Count;
            _indexedKeys.Add(e.Key);
            _highLighter.SetKeysToHighlight(_indexedKeys);
        }

        /// <summary>
        /// This event handler allows to set the low speed and the fast speed of the cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SpeedChanged(object sender, EventArgs e)
        {
            // The value typed in is checked against TimeLimit first: a value that is too low is
            // corrected on the control, and the corrected value is saved.
            if ((sender as NumericUpDown).Value < HighLighter.TimeLimit)
            {
                MessageBox.Show(Resources.errorSpeedChanged + " " + HighLighter.TimeLimit + " ms.");
                (sender as NumericUpDown).Value = HighLighter.TimeLimit;
            }

            if (sender == _userControl.fastSpeedNumericUpDown)
                EditedProxy.Config.User["fastSpeed"] = (int)_userControl.fastSpeedNumericUpDown.Value;
            else
                EditedProxy.Config.User["lowSpeed"] = (int)_userControl.lowSpeedNumericUpDown.Value;
        }

        /// <summary>
        /// This event handler allows to set the duration from which a click is a long click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void longClickDurationChanged(object sender, EventArgs e)
        {
            EditedProxy.Config.User["longClickDuration"] = (int)_userControl.longClickNumericUpDown.Value;
        }

        /// <summary>
        /// This event handler allows to use the mouse button to stop or run the highlighting process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mouseActivatedCheckBox_LostFocus(object sender, EventArgs e)
        {
            EditedProxy.Config.User["MouseActivated"] = _userControl.mouseActivatedCheckBox.Checked;
        }

        /// <summary>
        /// This event handler allows to set which keys changes the direction of the cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void keysListComboBox_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // this try/catch replaces the test of validity
                EditedProxy.Config.User["KeyContacter"] = (Keys)_userControl.keysListComboBox.SelectedItem;
            }
            catch
            {
                MessageBox.Show("Value not valide", "Warning");
            }
        }
    }
}
