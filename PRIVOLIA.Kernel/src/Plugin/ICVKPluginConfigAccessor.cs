namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// The configuration of one plugin.
    /// </summary>
    public interface ICVKPluginConfigAccessor
    {
        /// <summary>
        /// Gets the values attached to an object of the context (keyboard, zone, key, layout, ...).
        /// They are saved with the context.
        /// </summary>
        IObjectPluginConfig this[object o] { get; }

        /// <summary>
        /// Gets the values of the user, saved in the user configuration file.
        /// </summary>
        IObjectPluginConfig User { get; }

        /// <summary>
        /// Gets the values attached to the context itself.
        /// </summary>
        IObjectPluginConfig Context { get; }

        /// <summary>
        /// Gets the value of <paramref name="key"/> on <paramref name="target"/> or, when it has none,
        /// on the closest wider object: VActualKeyLayout, VKeyLayout, VKeyboardLayoutZone, VKeyboardLayout,
        /// then VActualKey, VKey, VKeyboardZone, VKeyboard, then the context, then the user.
        /// </summary>
        /// <returns>Null when no value is found.</returns>
        object FindClosestValue( string key, object target );
    }

    /// <summary>
    /// The values of one plugin for one object.
    /// </summary>
    public interface IObjectPluginConfig
    {
        /// <summary>
        /// Gets a value, null when absent. Setting null removes the value.
        /// </summary>
        object this[string key] { get; set; }

        /// <summary>
        /// Sets a value unless one exists.
        /// </summary>
        /// <returns>True if the value was added.</returns>
        bool TryAdd( string key, object value );

        bool Contains( string key );

        void Remove( string key );

        void Clear();
    }
}
