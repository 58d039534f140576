using System.Drawing;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Lets other plugins change how the standard skin draws keyboards, zones and keys.
    /// </summary>
    public interface IStdSkinService : ICVKService
    {
        void SetBackgroundImage(VKeyboardLayout kl, Image backImage);

        void SetUpImage(VActualKeyLayout aL, Image upImage);

        void SetDownImage(VActualKeyLayout aL, Image downImage);

        void ShowZone(VKeyboardZone z);

        void HideZone(VKeyboardZone z);

        /// <summary>
        /// Stops redrawing keys until the matching <see cref="ResumeLayout()"/>.
        /// </summary>
        void SuspendLayout();

        void ResumeLayout();

        void ResumeLayout(bool performLayout);
    }
}
