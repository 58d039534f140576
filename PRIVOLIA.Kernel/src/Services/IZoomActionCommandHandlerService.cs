using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>zoomUp</c> and <c>zoomDown</c> commands.
    /// </summary>
    public interface IZoomActionCommandHandlerService : ICVKService
    {
        event ZoomActionEventHandler ZoomAction;
    }

    /// <summary>
    /// Tells whether to zoom out or in.
    /// </summary>
    public class ZoomActionEventArgs : EventArgs
    {
        public ZoomActionEventArgs(bool zoomMinus, bool zoomPlus)
        {
            ZoomMinus = zoomMinus;
            ZoomPlus = zoomPlus;
        }

        public bool ZoomMinus { get; private set; }
        public bool ZoomPlus { get; private set; }
    }

    public delegate void ZoomActionEventHandler(object sender, ZoomActionEventArgs e);
}
