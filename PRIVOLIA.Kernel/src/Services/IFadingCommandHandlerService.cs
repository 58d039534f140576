using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>Fading(...)</c> and <c>UnFading</c> commands.
    /// </summary>
    public interface IFadingCommandHandlerService : ICVKService
    {
        event FadingEventHandler Fading;

        /// <summary>
        /// Raised when a faded form must wake up.
        /// </summary>
        event EventHandler WakeUp;

        void GoFade(string fadingObjectName, int duration, float initialOpacity, float minimumOpacity);

        void UnFade();
    }

    /// <summary>
    /// Names the form to fade, the duration and the opacities (0..1).
    /// </summary>
    public class FadingEventArgs : EventArgs
    {
        public FadingEventArgs(string name, int duration, float initialOpacity, float minimumOpacity)
        {
            Name = name;
            Duration = duration;
            InitialOpacity = initialOpacity;
            MinimumOpacity = minimumOpacity;
        }

        public string Name { get; private set; }
        public int Duration { get; private set; }
        public float InitialOpacity { get; private set; }
        public float MinimumOpacity { get; private set; }
    }

    public delegate void FadingEventHandler(object sender, FadingEventArgs e);
}
