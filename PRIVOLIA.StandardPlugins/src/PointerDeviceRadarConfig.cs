using System.Drawing;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Classe d'implementation de la configuration du radar
    /// </summary>
    public class PointerDeviceRadarConfig : IRadarPluginConfig, IPointerMovePluginConfig
    {
        /// <summary>Gets or sets the rotate speed.</summary>
        public int RotateSpeed { get; set; }

        /// <summary>Gets or sets the mouse speed.</summary>
        public int MouseSpeed { get; set; }

        /// <summary>Gets or sets the Cross Speed.</summary>
        public int CrossSpeed { get; set; }

        /// <summary>Gets or sets the interval.</summary>
        public int Interval { get; set; }

        /// <summary>Gets or sets the drag drop interval.</summary>
        public int DragDropInterval { get; set; }

        /// <summary>Gets or sets the pen.</summary>
        /// <value>The pen.</value>
        public Pen Pen { get; set; }

        /// <summary>Gets or sets the defined contacter.</summary>
        public IContacter DefinedContacter { get; set; }
    }

}
