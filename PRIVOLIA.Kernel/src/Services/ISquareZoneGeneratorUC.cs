using System.Windows.Forms;

namespace CVK.Services
{
    /// <summary>
    /// A control that edits a <see cref="SquareBlocksOfKeys"/>.
    /// </summary>
    public abstract class ISquareZoneGeneratorUC : UserControl
    {
        /// <summary>
        /// Gets or sets the block the control edits.
        /// </summary>
        public abstract SquareBlocksOfKeys SquareBlocksOfKeys { get; set; }
    }
}
