using System;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Marks a class implementing <see cref="ICVKPlugin"/> as a plugin and describes it.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    public class PRIVOLIAPluginInfoAttribute : Attribute
    {
        CVKPluginInfo _info;

        /// <param name="guid">Plugin ID, as "{...}".</param>
        public PRIVOLIAPluginInfoAttribute( string guid )
        {
            _info = new CVKPluginInfo();
            _info.PluginID = new Guid( guid );
        }

        public string PublicName
        {
            get { return _info.PublicName; }
            set { _info.PublicName = value; }
        }

        public string Description
        {
            get { return _info.Description; }
            set { _info.Description = value; }
        }

        /// <summary>
        /// Version, as "1.0".
        /// </summary>
        public string Version
        {
            get { return _info.Version.ToString(); }
            set { _info.Version = new Version( value ); }
        }

        public PRIVOLIAPluginStatus DefaultPluginStatus
        {
            get { return _info.DefaultPluginStatus; }
            set { _info.DefaultPluginStatus = value; }
        }

        public string[] Categories
        {
            get { return _info.Categories; }
            set { _info.Categories = value; }
        }

        /// <summary>
        /// Gets the plugin information built from this attribute.
        /// </summary>
        public CVKPluginInfo Info
        {
            get { return _info; }
        }
    }

    /// <summary>
    /// Marks a <see cref="CVKPluginEditorBase">plugin editor</see> and describes it.
    /// </summary>
    public class PRIVOLIAPluginEditorInfoAttribute : PRIVOLIAPluginInfoAttribute, ICVKPluginEditorInfo
    {
        Guid _editorOf;

        public PRIVOLIAPluginEditorInfoAttribute( string guid )
            : base( guid )
        {
        }

        /// <summary>
        /// ID of the edited plugin, as "{...}".
        /// </summary>
        public string EditorOf
        {
            get { return _editorOf.ToString( "B" ); }
            set { _editorOf = new Guid( value ); }
        }

        public PRIVOLIATypeDescriptor AvailableTypes { get; set; }

        /// <summary>
        /// Gets the editor information built from this attribute.
        /// </summary>
        public ICVKPluginEditorInfo EditorInfo
        {
            get { return this; }
        }

        Guid ICVKPluginEditorInfo.EditorOf
        {
            get { return _editorOf; }
        }
    }

    /// <summary>
    /// Marks a public property of a plugin that receives the plugin providing the property's
    /// service type.
    /// </summary>
    [AttributeUsage( AttributeTargets.Property )]
    public class ServiceAttribute : Attribute
    {
        public PluginRequirements Requires { get; set; }
    }
}
