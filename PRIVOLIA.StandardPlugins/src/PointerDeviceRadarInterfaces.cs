using System;
using System.Windows.Forms;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// A way of moving and clicking the pointer, driven by the radar service's commands.
    /// </summary>
    public interface IPointerMoveBehaviour : IDisposable
    {
        void PointerMove(PointerDeviceDirections dir);

        void PointerAction(PointerDeviceAction act);
    }

    /// <summary>
    /// Settings of a pointer move behaviour.
    /// </summary>
    public interface IPointerMovePluginConfig
    {
    }

    /// <summary>
    /// Settings of the radar behaviour.
    /// </summary>
    public interface IRadarPluginConfig
    {
        /// <summary>Gets the switch that advances a radar session.</summary>
        IContacter DefinedContacter { get; }
    }

    /// <summary>
    /// The switch of a radar session: a key, or a pointer button with its extra information.
    /// </summary>
    public interface IContacter
    {
        Keys DefineKey { get; }

        ButtonInfo Button { get; }

        string ExtraInfo { get; }
    }
}
