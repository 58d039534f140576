using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Scans the keys of the keyboard zone by zone.
    /// </summary>
    public interface IScrollerService : ICVKService
    {
        /// <summary>
        /// Gets or sets whether the scan runs.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Resumes the scan where it stopped.
        /// </summary>
        void Resume();

        /// <summary>
        /// Sets whether the scan captures (enters) the zone.
        /// </summary>
        void SetScrollCaptureState(VKeyboardZone zone, bool capture);
    }
}
