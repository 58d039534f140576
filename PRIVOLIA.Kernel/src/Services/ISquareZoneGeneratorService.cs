using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Builds a zone of keys set out in rows and columns on the current keyboard.
    /// </summary>
    public interface ISquareZoneGeneratorService : ICVKService
    {
        /// <summary>
        /// Gets a new control that edits a <see cref="SquareBlocksOfKeys"/>.
        /// </summary>
        ISquareZoneGeneratorUC GetSquareUserControl();

        /// <summary>
        /// Adds the keys the block describes to its zone of the current keyboard.
        /// </summary>
        void BuildSquareZone(SquareBlocksOfKeys squareBlocksOfKeys);
    }
}
