/*
 * Builds the WinForms settings panel for the basic word predictor and ties its controls to the
 * edited plugin instance and its user config. CreatePanel makes sure the config keys exist, then
 * fills the dictionary combo box from the storage folder and the list view from the learned words.
 * Only after that does it wire the handlers. Each handler writes a config value or calls into the
 * plugin, such as deleteWord, RinitDictionary, SaveDictionary and LoadDictionary, or AddNewFile.
 * It then refreshes the controls from the plugin's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVOLIA.Kernel.Plugin;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.WordPredictorBasic
{
    [PRIVOLIAPluginEditorInfo("{1827A0BA-1C9D-41a6-A75B-0CDF95DE61C1}", EditorOf= "{4859726A-D6A8-4545-8DE7-A84A406B70C0}", PublicName ="Basic word predictor editor", AvailableTypes= PRIVOLIATypeDescriptor.User, Categories=new[]{"Editor"})]
    public class WordPredictorBasicEditor : CVKPluginEditorBase
    {
        // The user control built by the latest CreatePanel call. Every handler reads from and
        // writes to its controls.
        private WordPredictorBasicEditorUC _uc;


        #region service LogService
        private CVK.Services.ILogService _logger = null;
        [PRIVOLIA.Kernel.Plugin.ServiceAttribute(Requires = PluginRequirements.MustExist)]
        public CVK.Services.ILogService LogService
        {
            get
            {
                return _logger;
            }
            set
            {
                _logger = value;

            }
        }
        /// <summary>
        /// Method for add log line in log service if exist
        /// </summary>
        /// <param name="str">string added in log line</param>
        internal void AddLogLine(string str)
        {
            // Each entry starts with the plugin's public name and a tab, for example name +
            // "\tCreatePanel". Nothing is written when no log service was injected.
            string logEntry = this.Proxy.PluginInfo.PublicName + "\t" + str;
            if (_logger != null)
                _logger.AddLogLine(logEntry);
        }
        #endregion
        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            // InitConfig runs before the config reads below. Those reads cast dictionaryFileName
            // to string and AutoLearning to bool, so both keys must already be present.
            this.AddLogLine("CreatePanel");
            (this.EditedProxy.Instance as WordPredictorBasicPlugin).InitConfig();

            Panel panel = new Panel();
            _uc = new WordPredictorBasicEditorUC();
            // The names are the files found in the plugin's storage folder. The default name is
            // appended when it is absent, so it can still be chosen: LoadDictionary falls back to
            // the built-in word list under that name.
            foreach (string dictionaryName in (this.EditedProxy.Instance as WordPredictorBasicPlugin).DictionaryList)
            {
                _uc.DictionaryComboBox.Items.Add(dictionaryName);
            }
            if (!_uc.DictionaryComboBox.Items.Contains(WordPredictorBasicPlugin.DEFAULT_DICTIONARY_NAME))
            {
                _uc.DictionaryComboBox.Items.Add(WordPredictorBasicPlugin.DEFAULT_DICTIONARY_NAME);
            }
            // UserWordList loads the dictionary first if the plugin has none in memory, so the
            // list can be shown while the plugin is not started.
            loadUserWordList();

            _uc.DictionaryComboBox.SelectedItem = (string)this.EditedProxy.Config.User["dictionaryFileName"];
            _uc.autoLearningCheckbox.Checked = (bool)this.EditedProxy.Config.User["AutoLearning"];

            // The handlers are attached only after the initial selection and checkbox state are
            // set. Filling the controls therefore does not trigger the save/reload or the config
            // writes.
            _uc.deleteButton.Click += new EventHandler(deleteButton_Click);
            _uc.addNewButton.Click += new EventHandler(AddNewButton_Click);
            _uc.autoLearningCheckbox.CheckedChanged += new EventHandler(AutoLearningCheckbox_CheckedChanged);
            _uc.DictionaryComboBox.SelectedIndexChanged += new EventHandler(DictionaryComboBox_SelectedIndexChanged);
            _uc.reinitButton.Click += new EventHandler(ReinitButton_Click);

            // The panel takes the control's design size, and Fill docking then keeps the control
            // matched to the panel when the panel is resized.
            panel.Size = _uc.Size;
            panel.Controls.Add(_uc);

            _uc.Dock = System.Windows.Forms.DockStyle.Fill;
            return panel;
        }
        /// <summary>
        /// Delete words selected in dictionary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            //Confirm delete words in dictionary
            if (MessageBox.Show(
                PRIVOLIA.StandardPlugins.WordPredictorBasic.res.WordPredictorBasicPlugin.confirmDelete
                , PRIVOLIA.StandardPlugins.WordPredictorBasic.res.WordPredictorBasicPlugin.areYouSure
                , MessageBoxButtons.YesNo) == DialogResult.Yes) 
                {
           
                // Each checked item is deleted by its text. The list view is rebuilt only after
                // the loop, so the items being enumerated are not cleared during it.
                foreach (ListViewItem item in _uc.WordListView.Items)
                {
                    if (item.Checked)
                    {
                        (this.EditedProxy.Instance as WordPredictorBasicPlugin).deleteWord(item.Text);
                    }
                }
                this.loadUserWordList();
            }
        }
        /// <summary>
        /// add words in list
        /// </summary>
        private void loadUserWordList()
        {
            _uc.WordListView.Items.Clear();
            foreach (string word in (this.EditedProxy.Instance as WordPredictorBasicPlugin).UserWordList)
            {
                _uc.WordListView.Items.Add(word);
            }
        }
        private void ReinitButton_Click(object sender, EventArgs e)
        {
            // After confirmation, the plugin rewrites the current dictionary file without learned
            // words or frequencies and reloads it. The list view is then refreshed and ends up
            // empty of user words.
            if (MessageBox.Show(PRIVOLIA.StandardPlugins.WordPredictorBasic.res.WordPredictorBasicPlugin.confirmReinit
                , PRIVOLIA.StandardPlugins.WordPredictorBasic.res.WordPredictorBasicPlugin.areYouSure
                , MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.AddLogLine("Dictionary rinitializing");
                (this.EditedProxy.Instance as WordPredictorBasicPlugin).RinitDictionary();
                this.loadUserWordList();
            }
        }
        private void DictionaryComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.AddLogLine("current dictionary changing");
            // The words learned in the dictionary left are saved before its name is replaced.
            if (this.EditedProxy.IsRunning)
                (this.EditedProxy.Instance as WordPredictorBasicPlugin).SaveDictionary();
            this.EditedProxy.Config.User["dictionaryFileName"] = _uc.DictionaryComboBox.SelectedItem;
            // When the plugin is not running only the config changes. The newly selected file is
            // read by LoadDictionary at the next Start.
            if (this.EditedProxy.IsRunning)
            {
                (this.EditedProxy.Instance as WordPredictorBasicPlugin).LoadDictionary();
                this.loadUserWordList();
            }
        }
        private void AutoLearningCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // The value is stored in the config at once. Predict reads it on every call, so the
            // change applies from the next finished word.
            this.EditedProxy.Config.User["AutoLearning"] = _uc.autoLearningCheckbox.Checked;
            this.AddLogLine("AutoLearning value is now :" + _uc.autoLearningCheckbox.Checked);
        }
        private void AddNewButton_Click(object sender, EventArgs e)
        {
            // The chosen file is copied into the storage folder under its own file name but is not
            // loaded. The combo box is rebuilt from the folder so the new name appears. If a file
            // of that name already exists, nothing is copied.
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.AddLogLine("adding new file :" + dialog.FileName);
                (this.EditedProxy.Instance as WordPredictorBasicPlugin).AddNewFile(dialog.FileName);
                _uc.DictionaryComboBox.Items.Clear();
                foreach (string dictionaryName in (this.EditedProxy.Instance as WordPredictorBasicPlugin).DictionaryList)
                {
                    _uc.DictionaryComboBox.Items.Add(dictionaryName);
                }
                if (!_uc.DictionaryComboBox.Items.Contains(WordPredictorBasicPlugin.DEFAULT_DICTIONARY_NAME))
                {
                    _uc.DictionaryComboBox.Items.Add(WordPredictorBasicPlugin.DEFAULT_DICTIONARY_NAME);
                }
            }
        }
    }
}
