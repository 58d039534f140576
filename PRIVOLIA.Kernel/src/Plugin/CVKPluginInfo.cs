/*
 * Holds descriptive metadata for one plugin: ID, display name, description, reference URL,
 * version, category IDs, default status and icon. The string, version and category setters turn
 * null into an empty value, so these fields are never null. This lets ToString, Equals and
 * GetHashCode use them without null checks. Equality compares field by field against any
 * ICVKPluginInfo through its interface properties, and Clone builds a new instance from the same
 * field values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// CVKの標準プラグイン情報クラス。
    /// </summary>
    public class CVKPluginInfo : ICVKPluginInfo, ICloneable, IEquatable<ICVKPluginInfo>
    {
        /// <summary>
        /// A single shared Version() instance (0.0) serves as the default for every instance whose
        /// version is unset or set to null.
        /// </summary>
        private static Version _emptyVersion = new Version();

        private Guid _pluginID;
        private string _name;
        private string _desc;
        private string _url;
        private PRIVOLIAPluginStatus _defaultStatus;
        private Version _version;
        private string[] _categories;
        private PRIVOLIAPluginCategories _pluginCategories;
        private Icon _icon;

        /// <summary>
        /// プラグイン情報のコンストラクタ
        /// </summary>
		public CVKPluginInfo()
		{
            _pluginID = Guid.Empty;
            _name = string.Empty;
            _version = _emptyVersion;
            _url = string.Empty;
            _desc = string.Empty;

            _categories = new string [0];
            // New plugins default to Manual status until a caller assigns another value.
            _defaultStatus = PRIVOLIAPluginStatus.Manual;
            _pluginCategories = PRIVOLIAPluginCategories.None;
		}

        #region ICVKPluginInfo メンバ

        public PRIVOLIAPluginStatus DefaultPluginStatus { 
            get => _defaultStatus; 
            set
            {
                // This is a bit test, so any value containing the LoadError flag is rejected, even
                // when it is combined with other flags.
                if((value & PRIVOLIAPluginStatus.LoadError) != 0)
                    throw new ArgumentException("DefaultStatus can not be LoadError.");
                _defaultStatus = value;
            }
        }
        /// <summary>
        /// このプラグインのIDを返します。
        /// </summary>
        public Guid PluginID
        {
            get { return _pluginID; }
            set { _pluginID = value; }
        }

        /// <summary>
        /// プラグインの表示名
        /// </summary>
        public string PublicName
        {
            get { return _name; }

            // Null becomes string.Empty, so the name, and the ToString result built from it, is
            // never null.
            set { _name = (value != null) ? value : string.Empty; }
        }
        /// <summary>
        /// プラグインが行う機能の概要を表します。
        /// </summary>
        public string Description
        {
            get { return _desc; }
            set { _desc = (value != null) ? value : string.Empty;}
        }
        /// <summary>
        /// プラグインのバージョン。nullを設定すると空のバージョンになる。
        /// </summary>
        public Version Version
        {
            get { return _version; }
            // Null falls back to the shared empty version rather than allocating a new one.
            set { _version = value != null ? value : _emptyVersion; }
        }
        /// <summary>
        /// プラグインを頒布するホームページなどを明示します。形式はURLです。
        /// </summary>
        public string RefUrl
        {
            get { return _url; }
            set { _url = (value != null) ? value : string.Empty; }
        }
        /// <summary>
        /// プラグインが何に属するかをIDで表現します。
        /// </summary>
        public string[] Categories
        {
            get { return _categories; }
            // Null becomes a new zero-length array, so callers can iterate without a null check.
            set { _categories = value != null ? value : new string[0]; }
        }
        /// <summary>
        /// プラグインの表示アイコンを表現します。
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get { return _icon; }
            // The icon accepts null and takes no part in Equals or GetHashCode.
            set { _icon = value; }
        }

        #endregion

        public override string ToString()
        {
            return _name;
        }

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// プラグイン情報を複製します。
        /// </summary>
        /// <returns>複製されたインスタンス。</returns>
        public CVKPluginInfo Clone()
        {
            // The object initializer runs after the parameterless constructor, so the listed
            // fields overwrite its defaults. Unlisted fields keep the constructor values: no icon
            // and PRIVOLIAPluginCategories.None. The copy refers to the same categories array as
            // the source.
            return new CVKPluginInfo()
                {
                    _pluginID = this._pluginID,
                    _name = this._name,
                    _desc = this._desc,
                    _url = this._url,
                    _version = this._version,
                    _categories = this._categories,
                    _defaultStatus = this._defaultStatus,
                };
        }

        #endregion

        #region IEquatable<ICVKPluginInfo> メンバ

        public override bool Equals(object obj)
        {
            // The as cast yields null for objects that are not ICVKPluginInfo, and the typed
            // Equals then returns false.
            return Equals(obj as ICVKPluginInfo);
        }

        public override int GetHashCode()
        {
            // Every operand is non-null because the constructor and setters guarantee it. The
            // array's hash comes from the default object implementation, so it is tied to that
            // array instance.
            return PluginID.GetHashCode()
                ^ _name.GetHashCode()
                ^ _desc.GetHashCode()
                ^ _url.GetHashCode()
                ^ _version.GetHashCode()
                ^ _categories.GetHashCode()
                ^ _defaultStatus.GetHashCode();
        }

        public bool Equals(ICVKPluginInfo other)
        {
            if (other == null)
                return false;

            // The other side is read through interface properties, so any ICVKPluginInfo
            // implementation can compare equal. Strings and Version use value equality operators,
            // while the categories arrays are compared with ==, which is reference equality.
            return _pluginID == other.PluginID
                && _name == other.PublicName
                && _desc == other.Description
                && _url == other.RefUrl
                && _version == other.Version
                && _categories == other.Categories
                && _defaultStatus == other.DefaultPluginStatus
                ;
        }

        #endregion
    }
}
