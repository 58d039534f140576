using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Keeps the position and size of the skin window that has the focus and of the last one used.
    /// </summary>
    public interface ISkinManagerService : ICVKService
    {
        /// <summary>
        /// Raised when the focused skin is set.
        /// </summary>
        event SkinInfoEventHandler SkinInfoChanged;

        /// <summary>
        /// Gets or sets the skin that has the focus (may be null).
        /// </summary>
        SkinInfo FocusedSkin { get; set; }

        /// <summary>
        /// Gets or sets the skin used last.
        /// </summary>
        SkinInfo LastUsedSkin { get; set; }
    }

    /// <summary>
    /// Name, position and size of a skin window.
    /// </summary>
    public class SkinInfo
    {
        public SkinInfo(string name, int xPosition, int yPosition, int width, int height)
        {
            Name = name;
            XPosition = xPosition;
            YPosition = yPosition;
            Width = width;
            Height = height;
        }

        public string Name { get; private set; }
        public int XPosition { get; private set; }
        public int YPosition { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    /// <summary>
    /// Carries the <see cref="SkinInfo"/> that was set.
    /// </summary>
    public class SkinInfoEventArgs : EventArgs
    {
        public SkinInfoEventArgs(SkinInfo info)
        {
            Info = info;
        }

        public SkinInfo Info { get; private set; }
    }

    public delegate void SkinInfoEventHandler(object sender, SkinInfoEventArgs e);
}
