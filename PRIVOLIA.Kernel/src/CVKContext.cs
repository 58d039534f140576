using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;

using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.SharedDic;
using System.IO;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// CiviKey Context, also symbolize the global application.
    /// </summary>
    public class CVKContext : System.Collections.Generic.IEnumerable<VKeyboard>
    {
        /// <summary>
        /// CiviKey Application name
        /// </summary>
        public const string APP_NAME = "CiviKey";

        /// <summary>
        /// Plugins user data directory name
        /// </summary>
        const string PLUGIN_STORAGE_NAME = "pluginStorage";

        /// <summary>
        /// Default context name
        /// </summary>
        const string DEFAULT_CONTEXT_NAME = "context.xml";


        /// <summary>
        /// List of VKeyboards.
        /// </summary>
        private IDictionary<string, VKeyboard> _keyboards;

        /// <summary>
        /// unique id of the context
        /// </summary>
        private Guid _uniqueID;

        /// <summary>
        /// Version of the context
        /// </summary>
        private Version _version;

        #region Current objects

        /// <summary>
        /// Current Keyboard. Currently used on screen, if any.
        /// </summary>
        private VKeyboard _currentKeyboard;

        /// <summary>
        /// User or computer wants to change current keyboard.
        /// </summary>
        public event CurrentKeyboardChangedEventHandler CurrentKeyboardChanged;
        #endregion

        #region Keyboards

        /// <summary>
        /// New keyboard added.
        /// </summary>
        public event VKeyboardEventHandler KeyboardAdded;

        /// <summary>
        /// Keyboard removed.
        /// </summary>
        public event VKeyboardEventHandler KeyboardRemoved;

        /// <summary>
        /// Keyboard name changed.
        /// </summary>
        public event VKeyboardEventHandler KeyboardRenamed;

        #endregion

        #region Application
        /// <summary>
        /// Triggered when application terminate.
        /// </summary>
        public event EventHandler OnExitApplication;

        /// <summary>
        /// Raised each time the context is becoming loading.
        /// </summary>
        public event EventHandler CVKContextLoading;

        /// <summary>
        /// Raised when context has been loaded / changed.
        /// </summary>
        public event EventHandler CVKContextLoaded;

        /// <summary>
        /// Raised when an exception occours
        /// </summary>
        public event CVKExceptionEventHandler ExceptionRaised;

        #endregion
        #region Creation
        /// <summary>
        /// constructor.
        /// </summary>
        public CVKContext()
        {
            // Keyboards are keyed by name, so two keyboards can never share a name; Add and
            // RenameKeyboard go through EnsureUniqueName to keep that true.
            _keyboards = new Dictionary<string,VKeyboard>();
            // Guid.Empty means no id: Write then omits the UniqueID attribute, and Read restores
            // Guid.Empty when the attribute is absent.
            _uniqueID = Guid.Empty;
            
            _pluginManager = new PRIVOLIAPluginManager(this);

            // Fragment manager for context
            _skippedFragments = new SkippedFragments();
        }

        #endregion
        #region Properties


        /// <summary>
        /// Unique id of the context. Guid.Empty by default.
        /// </summary>
        public Guid UniqueID
        {
            get { return _uniqueID; }
            set { _uniqueID = value;}
        }

        /// <summary>
        /// Version of the context
        /// </summary>
        public Version Version
        {
            get { return _version; }
            set { _version = value; } 
        }


        /// <summary>
        /// A VKeyboard in the context, by its name.
        /// </summary>
        /// <param name="name">case sensitive</param>
        /// <returns></returns>
        public VKeyboard this[string name]
        {
            get
            {
                VKeyboard k;
                // A missing name gives null rather than an exception, which Remove(String) relies
                // on to report that nothing was removed.
                _keyboards.TryGetValue(name, out k);
                return k;
            }
        }

        /// <summary>
        /// Number of keyboards in the context
        /// </summary>
        public int Count
        {
            get { return _keyboards.Count; }
        }

        /// <summary>
        /// Return true if this VKeyboard is in the collection
        /// </summary>
        public bool Contains(VKeyboard k)
        {
            // Membership is decided by the keyboard's back reference, not by a lookup in the
            // dictionary, so a null argument throws here.
            return k.CVKContext == this;
        }

        /// <summary>
        /// Returns the enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<VKeyboard> GetEnumerator()
        {
            return _keyboards.Values.GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _keyboards.Values.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Only for XML serialization
        /// </summary>
        [Obsolete("CVKCOntext now acts as collection of VKeyboards. Use it directly.", true)]
        public ICollection<VKeyboard> Keyboards
        {
            get { return _keyboards.Values; }
        }


        /// <summary>
        /// (read-only) The plugin manager.
        /// </summary>
        public ICVKPluginManager PluginManager
        {
            get { return _pluginManager; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Manage the current keyboard property. The current keyboard can only be a keyboard from the Context's list. When null, no keyboard is selected and displayed.
        /// </summary>
        public VKeyboard CurrentKeyboard
        {
            get { return _currentKeyboard; }
            set
            {
                // Assigning the same keyboard again raises no CurrentKeyboardChanged event.
                if (value == _currentKeyboard) return;
                VKeyboard oldCurrentKeyboard = _currentKeyboard;
                // Only a keyboard held by this context, or null, may become current; null means
                // nothing is displayed.
                if (value != null && value.Holder != this)
                    throw new ApplicationException(R.KeyboardErrorUnknown);
                _currentKeyboard = value;
                SetDirty();
                CurrentKeyboardChangedEventArgs e = new CurrentKeyboardChangedEventArgs(oldCurrentKeyboard, value);
                if (CurrentKeyboardChanged!= null)
                    CurrentKeyboardChanged(this, e);
            }
        }


        /// <summary>
        /// Exit the whole application.
        /// </summary>
        public void ExitApplication()
        {
            // Plugins are stopped first so that none of them changes configuration while the dirty
            // flags are checked and written.
            PluginManager.StopAllPlugins();

            // The context is saved to the last loaded or saved path, falling back to the default
            // file.
            if (PluginManager.ConfigManager.IsContextConfigDirty)
                ContextSave(ContextFileName);
            if (PluginManager.ConfigManager.IsUserConfigDirty)
                PluginManager.ConfigManager.WriteUserConfig();
            if (PluginManager.ConfigManager.IsMachineConfigDirty)
                PluginManager.ConfigManager.WriteMachineConfig();

            // Listeners are told to exit only after everything dirty has been written.
            if (OnExitApplication != null)
                OnExitApplication(this, EventArgs.Empty);
        }        
        
        
        /// <summary>
        /// Use when an exception raise from an app plugin
        /// </summary>
        public void RaiseException(object sender, Exception ex)
        {
            if (ExceptionRaised != null)
                ExceptionRaised(sender, new CVKExceptionEventArgs(ex));
        }
        
        /// <summary>
        /// Used when an exception raise
        /// </summary>
        public void RaiseException(object sender, Exception ex, String userMessage)
        {
            if (ExceptionRaised != null)
                ExceptionRaised(sender, new CVKExceptionEventArgs(ex, userMessage));
        }



        /// <summary>
        /// Add a new keyboard to the collection. If the keyboard has already a Holder, it will be cloned. If null, it will become autonomous.
        /// </summary>
        public VKeyboard Add(VKeyboard kb)
        {
            // Adding a keyboard this context already holds is a no-op and raises no event.
            if (kb.Holder == this) return kb;
            // A keyboard held elsewhere is cloned so the other holder keeps its own instance; a
            // free one is taken as is. Either way its name may be changed to stay unique.
            VKeyboard newkb = (kb.Holder == null)? AddAutonomousKeyboard(kb) : AddAutonomousKeyboard(kb.Clone());
            SetDirty();
            if (KeyboardAdded != null)
                KeyboardAdded(this, new VKeyboardEventArgs(newkb));
            // The first keyboard added to an empty selection becomes current, so a non-empty
            // context normally shows one.
            if (_currentKeyboard == null)
                CurrentKeyboard = newkb;
            return newkb;
        }

        /// <summary>
        /// Removes both the keyboard and the SharedDictionary definition entries of its modes. Returns null if the name was not in the list.
        /// </summary>
        public VKeyboard Remove(String name)
        {
            VKeyboard k = this[name];
            if (k != null)
                this.Remove(k);
            return k;
        }


        private void Remove(VKeyboard kb)
        {
            Debug.Assert(kb != null && kb.Holder == this);
            // The holder is cleared first, so the CurrentKeyboard setter and listeners already see
            // the keyboard as detached.
            kb.Holder = null;
            // Deselected before the removal so CurrentKeyboardChanged fires while the keyboard is
            // still reachable by name.
            if (kb == _currentKeyboard) CurrentKeyboard = null;
            _keyboards.Remove(kb.Name);
            // The keyboard's SharedDictionary entries go with it, so a later keyboard of the same
            // name starts without stale plugin data.
            kb.RemoveConfig(_pluginManager.ConfigManager.SharedDictionary);
            SetDirty();
            if (KeyboardRemoved != null) KeyboardRemoved(this, new VKeyboardEventArgs(kb));
        }

        private void RemoveAllKeyboards()
        {
            if (_keyboards.Count>0)
            {
                // Values are copied to an array because Remove changes the dictionary, which would
                // break a live enumeration.
                VKeyboard[] all = new VKeyboard[_keyboards.Count];
                _keyboards.Values.CopyTo(all, 0);
                foreach (VKeyboard k in all)
                    Remove(k);
            }
            // Removing every keyboard always clears the current keyboard through Remove.
            Debug.Assert(_currentKeyboard == null);
        }

        /// <summary>
        /// Marks the context as changed, so that ExitApplication saves it.
        /// </summary>
        internal void SetDirty()
        {
            _pluginManager.ConfigManager.IsContextConfigDirty = true;
        }

        internal void OnRunnablePluginsChanged()
        {
            // Fragments skipped at load time, for plugins that were not runnable then, are read
            // again now that the runnable set has changed.
            SharedDictionaryReader sdr = new SharedDictionaryReader(_pluginManager.ConfigManager.SharedDictionary, _skippedFragments, _pluginManager.PluginInfoLayer);
            sdr.UpdateFromSkippedFragments();
        }


        /// <summary>
        /// Clear all keyboards, and add a new one.
        /// </summary>
        public void Clear()
        {
            // Leaves exactly one new keyboard, which Add makes current since none is selected
            // after the removal.
            RemoveAllKeyboards();
            VKeyboard kb = new VKeyboard();
            this.Add(kb);
        }

        internal void RenameKeyboard(VKeyboard k, ref string kbName, string newName)
        {
            Debug.Assert(k.Holder == this && k.Name != newName);
            // The final name can differ from the requested one, for example gaining an automatic
            // number when it clashes.
            newName = this.EnsureUniqueName(newName);
            _keyboards.Remove(k.Name);
            _keyboards.Add(newName, k);
            // The caller's name field is updated through the ref parameter, only after the
            // dictionary is rekeyed.
            kbName = newName;
            SetDirty();
            if (KeyboardRenamed != null)
                KeyboardRenamed(this, new VKeyboardEventArgs(k));
        }
        /// <summary>
        /// Returns an auto unique name.
        /// </summary>
        internal static string EnsureUnique(string newName, ICollection<string> list)
        {
            // Any existing auto-number suffix matched by the resource regex is stripped first, so
            // numbering restarts from the base name rather than stacking suffixes.
            string baseName = Regex.Replace(newName, R.KeyboardAutoNumRegex, "");
            string unique = baseName;
            int number = 1;
            // Tries the base name, then numbers 1, 2, 3 and so on through the resource pattern
            // until a name is free; an empty list returns the stripped name unchanged.
            while (list.Contains(unique))
                unique = String.Format(R.KeyboardAutoNumPattern, baseName, number++);
            return unique;
        }
        internal string EnsureUniqueName(string newName)
        {
            return EnsureUnique(newName, _keyboards.Keys);
        }


        private VKeyboard AddAutonomousKeyboard(VKeyboard kb)
        {
            Debug.Assert(kb.Holder == null);
            // The name must be made unique before it is used as the dictionary key; Add would
            // otherwise throw on a duplicate.
            kb.Rename(EnsureUniqueName(kb.Name));
            kb.Holder = this;
            _keyboards.Add(kb.Name, kb);
            return kb;
        }
        /// <summary>
        /// Export a keyboard by simply returning their XML content.
        /// </summary>
        public string Export(VKeyboard kb)
        {
            if (kb == null)
                throw new ArgumentNullException("Keyboard must not be null to be exported.");
            if (kb.Holder != this)
                throw new ArgumentException("Keyboard must be holded by this context to be exported");
            // Returns the keyboard's own XML, which Import can read back into a new keyboard.
            return kb.Copy();
        }


        /// <summary>
        /// Create a new keyboard from xml content
        /// </summary>
        /// <param name="xmlContent"></param>
        public VKeyboard Import(String xmlContent)
        {
            try
            {
                VKeyboard k = new VKeyboard();
                // Add may rename the imported keyboard when its name is taken, and makes it
                // current if none is.
                if (k.Paste(xmlContent, this))
                    return Add(k);
            }
            catch (System.Exception ex)
            {   
                // Failures are reported through ExceptionRaised and the method returns null
                // instead of throwing.
                RaiseException(this, ex, R.ImportKeyboardFail);
            }
            return null;


        }
        #endregion

        #region paths
        public static String ApplicationDataPath
        {
            get 
            { 
                // The folder is created on first access, so paths built on this property can be
                // written to directly.
                string prefix = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+Path.DirectorySeparatorChar+CVKContext.APP_NAME + Path.DirectorySeparatorChar;
                if (!Directory.Exists(prefix))
                    Directory.CreateDirectory(prefix);
                return prefix;
            }
        }
        public static String CommonApplicationDataPath
        {
            get
            {
                string prefix = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Path.DirectorySeparatorChar + CVKContext.APP_NAME + Path.DirectorySeparatorChar;
                if (!Directory.Exists(prefix))
                    Directory.CreateDirectory(prefix);
                return prefix;                
            }
        }

        [Obsolete]
        public static String OriginContextFileName { get { return System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + DEFAULT_CONTEXT_NAME; } }
        public static String DefaultContextFileName { get { return ApplicationDataPath + DEFAULT_CONTEXT_NAME; } }
        [Obsolete]
        public static String OriginPluginStoragePath { get { return System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + CVKContext.PLUGIN_STORAGE_NAME + Path.DirectorySeparatorChar; } }
        public static String PluginStoragePath { get { return ApplicationDataPath + CVKContext.PLUGIN_STORAGE_NAME + Path.DirectorySeparatorChar; } }
        public static String MachineConfigFullName { get { return CommonApplicationDataPath + "CiviKey.machine.cvk"; } }
        public static String UserConfigFullName { get 
        {
            // A user configuration path set from outside takes precedence over the file in the
            // per-user folder.
            if (!string.IsNullOrEmpty(UserConfigurationFilePath))
                return UserConfigurationFilePath;
            return ApplicationDataPath + "CiviKey.user.cvk";
        } }

        public static String CurrentDirectory { get { return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + Path.DirectorySeparatorChar ; } }


        public static string UserConfigurationFilePath = String.Empty;
        public static string CurrentUserName = String.Empty;
        #endregion

        internal PRIVOLIAPluginManager _pluginManager;

        #region Persistency : Save and load
        /// <summary>
        /// Returns the last loaded (or Saved) context file
        /// </summary>
        public string ContextFileName
        {
            get 
            {
                // LastContextPath is set by a successful save or by ContextLoad, so this follows
                // the file last used.
                if (_pluginManager.ConfigManager.LastContextPath != null)
                    return _pluginManager.ConfigManager.LastContextPath;
                return DefaultContextFileName;
            }
        }

        /// <summary>
        /// Save a context xml file.
        /// </summary>
        /// <returns>True if OK</returns>
        public bool ContextSave(string path)
        {
            // Writing to a side file first keeps the existing context intact if serialization
            // fails part way.
            String newfile = path + ".new";
            SharedDictionaryWriter dicWriter = new SharedDictionaryWriter(_pluginManager.ConfigManager.SharedDictionary, _skippedFragments);
            try
            {
                using (XmlWriter w = XmlWriter.Create(newfile, dicWriter.StandardWriterSettings))
                {
                    Write(w, dicWriter);
                }
                // Delete then Move because File.Move will not overwrite an existing target.
                File.Delete(path);
                File.Move(newfile, path);            
                _pluginManager.ConfigManager.LastContextPath = path;
                return true;
            }
            catch (System.Exception)
            {
                // On any failure the context is written to the default file instead, and false
                // still tells the caller the requested path was not saved.
                DefaultContextSave();
                return false;
            }
        }

        private bool DefaultContextSave()
        {
            String newfile = DefaultContextFileName + ".new";
            SharedDictionaryWriter dicWriter = new SharedDictionaryWriter(_pluginManager.ConfigManager.SharedDictionary, _skippedFragments);
            // No catch here: a failure of this fallback save propagates out of ContextSave.
            using (XmlWriter w = XmlWriter.Create(newfile, dicWriter.StandardWriterSettings))
            {
                Write(w, dicWriter);
            }
            _pluginManager.ConfigManager.LastContextPath = DefaultContextFileName;
            File.Delete(DefaultContextFileName);
            File.Move(newfile, DefaultContextFileName);
            return true;
        }


        /// <summary>
        /// Load a context xml file. The default context is used when the path is empty or the file can not be opened.
        /// </summary>
        public void ContextLoad(string path)
        {
            DoLoad(path);
            // The path is recorded even when DoLoad fell back to the embedded default because the
            // file could not be opened.
            _pluginManager.ConfigManager.LastContextPath = path;
        }

        public void LoadDefaultXml()
        {
            DoLoad();
        }
        private void DoLoad(String path)
        {
            if (this.CVKContextLoading != null)
                CVKContextLoading(this, EventArgs.Empty);
            
            Stream xmlStream;
            FileInfo f;
            if (!String.IsNullOrEmpty(path))
            {
                try
                {
                    f = new FileInfo(path);
                    xmlStream = f.OpenRead();
                }
                catch (System.Exception)
                {
                    // An unreadable file silently falls back to the embedded default context; no
                    // error is raised.
                    xmlStream = DefaultXmlStream;
                }
            } else
                xmlStream = DefaultXmlStream;

            // Reading goes into a new dictionary and fragment set, so a parse failure in Read
            // leaves the current context untouched.
            SharedDictionary dic = new SharedDictionary();
            SkippedFragments fragmentsplugin = new SkippedFragments();
            SharedDictionaryReader dicReader = new SharedDictionaryReader(dic, fragmentsplugin, _pluginManager.PluginInfoLayer);
            
            // The stream is closed even when Read throws.
            using (xmlStream)
            using (XmlReader r = XmlReader.Create(xmlStream, dicReader.StandardReaderSettings))
            {
                Read(r, dicReader);
            }

            if (this.CVKContextLoaded != null)
                CVKContextLoaded(this, new EventArgs());
        }
        private void DoLoad()
        {
            DoLoad(null);
        }

        public Stream DefaultXmlStream
        {
            get
            {
                // The embedded resource name must match the assembly's default namespace and
                // folder; otherwise this returns null.
                return Assembly.GetExecutingAssembly().GetManifestResourceStream("CVK.Context.Res.DefaultContext.xml");
            }
        }


        /// <summary>
        /// Restore the last loaded context. If there was no last context or a problem occurs when loading it, returns false.
        /// </summary>
        public bool RestoreLastContext()
        {
            string path = _pluginManager.ConfigManager.LastContextPath;
            if (path != null && path.Length>0 && File.Exists(path))
            {
                try
                {
                    ContextLoad(path);
                }
                catch (System.Exception ex)
                {
                    //error, can not restore last context
                    RaiseException(this, ex, R.RestoreLastContextFail);
                    // After a failed restore the default is loaded and false is returned.
                    LoadDefaultXml();
                    return false;
                }
            }
            else
            {
                LoadDefaultXml();
                return false;
            }
            return true;
        }

        internal void Write(XmlWriter w, SharedDictionaryWriter dicWriter)
        {
            w.WriteStartElement("CVKContext");
            // The save time is written for information only; Read never reads it back.
            w.WriteAttributeString("SavedTime", XmlConvert.ToString(DateTime.Now));
            if (_uniqueID != Guid.Empty) w.WriteAttributeString("UniqueID", XmlConvert.ToString(_uniqueID));
            if (_version != null) w.WriteAttributeString("Version", _version.ToString());
            dicWriter.WritePluginData(w, this);
            w.WriteStartElement("Keyboards");
            foreach (VKeyboard k in _keyboards.Values)
                k.Write(w, dicWriter);
            // Full end element keeps an explicit closing tag even with no keyboards, matching
            // Read's start and end element calls.
            w.WriteFullEndElement();
            w.WriteEndElement();
        }

        internal void Read(XmlReader r, SharedDictionaryReader dicReader)
        {
            r.MoveToContent();
            string uniqueID = r.GetAttribute("UniqueID");
            string ctxVer = r.GetAttribute("Version");
            // The attributes are captured before ReadStartElement moves the reader past the
            // element.
            r.ReadStartElement("CVKContext");

            List<VKeyboard> knownKeyboards = new List<VKeyboard>();
            VKeyboard keyboardToSelect = null;
            dicReader.ReadPluginData(r, this);
            r.ReadStartElement("Keyboards");
            while (r.IsStartElement())
            {
                VKeyboard k = new VKeyboard();
                // Read returns true for a keyboard marked as selected; when several are, the last
                // one wins.
                if (k.Read(r, dicReader))
                    keyboardToSelect = k;
                knownKeyboards.Add(k);
            }
            r.ReadEndElement();
            r.ReadEndElement();
            
            // Old keyboards are removed only after the whole file has parsed, so a malformed file
            // throws before anything is replaced.
            RemoveAllKeyboards();
            // The new SharedDictionary must be in place before Add, since keyboards then attach to
            // the new configuration.
            _pluginManager.ConfigManager.NewContextLoaded(dicReader.SharedDictionary);
            _skippedFragments = dicReader.Fragments;
            _uniqueID = uniqueID != null ? XmlConvert.ToGuid(uniqueID) : Guid.Empty;
            _version = ctxVer != null ? new Version(ctxVer) : null;
            foreach(VKeyboard k in knownKeyboards)
                Add(k);
            // Set after all Adds so the saved selection replaces the first keyboard Add picked;
            // null when none was marked.
            CurrentKeyboard = keyboardToSelect;
            // The context now matches the file just read.
            _pluginManager.ConfigManager.IsContextConfigDirty = false;
        }

        internal SkippedFragments _skippedFragments;
        #endregion
    }

}
