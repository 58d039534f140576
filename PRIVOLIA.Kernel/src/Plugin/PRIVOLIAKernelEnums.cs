using System;
using PRIVOLIA;

namespace PRIVOLIA.Kernel.Plugin
{
    #region PRIVOLIAPluginCategories
    /// <summary>
    /// Defines an extensible set of plugin categories. [Flags].
    /// </summary>
    [Flags]
    public enum PRIVOLIAPluginCategories
    {
        /// <summary>
        /// At least one category must be defined.
        /// </summary>
        None = 0,

        /// <summary>
        /// Defines accessibility plugins.
        /// </summary>
        Accessibility = 1,

        /// <summary>
        /// Defines prediction plugins.
        /// </summary>
        Prediction = 1 << 1,

        /// <summary>
        /// Defines graphics plugins.
        /// </summary>
        Graphic = 1 << 2,

        /// <summary>
        /// Defines editor plugins.
        /// </summary>
        Editor = 1 << 3,

        /// <summary>
        /// Defines miscellaneous plugins.
        /// </summary>
        Misc = 1 << 4,
        /// <summary>
        /// Defines advanced plugins.
        /// </summary>
        Advanced = 1 << 5,
    }
    #endregion PRIVOLIAPluginCategories

    #region Enumeration: PRIVOLIAPluginStatus
    /// <summary>
    /// Defines the different states of a plugin.
    /// </summary>
    [Flags]
    public enum PRIVOLIAPluginStatus
    {
        /// <summary>
        /// The plugin is disabled and will not be used at all.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// The plugin will be started manually.
        /// </summary>
        Manual = 1,

        /// <summary>
        /// The plugin will be started automatically.
        /// </summary>
        AutomaticStart = 1 << 1,

        /// <summary>
        /// The plugin failed to load (any kind of error).
        /// </summary>
        LoadError = 1 << 2,

        /// <summary>
        /// No status is known (never stored: it lies outside <see cref="ConfigurationMask"/>).
        /// </summary>
        Undefined = 1 << 3,

        /// <summary>
        /// Gets configuration (enabled or disabled) flags (<see cref="Disabled"/>, <see cref="Manual"/> or <see cref="AutomaticStart"/>) 
        /// without any error (<see cref="LoadError"/>) informations.
        /// </summary>
        ConfigurationMask = Disabled | Manual | AutomaticStart,
    }
    #endregion
    
    #region PRIVOLIATypeDescriptor

    /// <summary>
    /// Descriptor of context data elements types.
    /// </summary>
    [Flags]
    public enum PRIVOLIATypeDescriptor
    {
        /// <summary>
        /// Unkown type.
        /// </summary>
        None = 0,

        /// <summary>
        /// Machine type descriptor.
        /// </summary>
        Machine = 1,

        /// <summary>
        /// User type descriptor.
        /// </summary>
        User = 1 << 1,

        /// <summary>
        /// Context type descriptor.
        /// </summary>
        Context = 1 << 2,

        /// <summary>
        /// VKeyboard type descriptor.
        /// </summary>
        VKeyboard = 1 << 3,

        /// <summary>
        /// VKeyboardZone type descriptor.
        /// </summary>
        VKeyboardZone = 1 << 4,

        /// <summary>
        /// VKey type descriptor.
        /// </summary>
        VKey = 1 << 5,

        /// <summary>
        /// VActualKey type descriptor.
        /// </summary>
        VActualKey = 1 << 6,

        /// <summary>
        /// VKeyboardLayout type descriptor.
        /// </summary>
        VKeyboardLayout = 1 << 7,

        /// <summary>
        /// VKeyboardLayoutZone type descriptor.
        /// </summary>
        VKeyboardLayoutZone = 1 << 8,

        /// <summary>
        /// VKeyLayout type descriptor.
        /// </summary>
        VKeyLayout = 1 << 9,

        /// <summary>
        /// VActualKeyLayout type descriptor.
        /// </summary>
        VActualKeyLayout = 1 << 10,

        /// <summary>
        /// All objects descriptors.
        /// </summary>
        all = VKeyboard | VKeyboardZone | VKey
            | VActualKey | VKeyboardLayout | VKeyboardLayoutZone
            | VKeyLayout | VActualKeyLayout | Machine | User | Context,
    } 
    #endregion
}
