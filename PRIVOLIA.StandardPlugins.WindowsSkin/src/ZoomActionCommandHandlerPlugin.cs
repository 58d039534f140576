/*
 * Turns the exact commands "zoomUp" and "zoomDown" into ZoomAction events once they have been
 * sent. The sending phase is left empty, so zoom commands are never inspected or rejected before
 * they go out.
 */
using System;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    [PRIVOLIAPluginInfo("{26BED2EA-A736-4663-89F0-ABF245867564}", 
        PublicName = "Zoom Action Command Handler",
        Version = "1.0", 
        Categories = new string[]{"Advanced"})]
    public class ZoomActionCommandHandlerPlugin : CVKCommandHandlerBase,
        IZoomActionCommandHandlerService
    {
        #region Contants
        private const string ZOOMUPCMD = "zoomUp";
        private const string ZOOMDOWNCMD = "zoomDown";
        #endregion Contants

        public event ZoomActionEventHandler ZoomAction;

        #region CVKCommandHandlerBase overrides
        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {

        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            // This is a whole-string, case-sensitive comparison, so a command with arguments or
            // extra spaces matches neither branch.
            if (e.Command == ZOOMUPCMD)
            {
                // Canceled commands, and commands with no subscribers, raise nothing.
                if (!e.Canceled && ZoomAction != null)
                {
                    // zoomUp passes (false, true) and zoomDown passes the mirrored (true, false).
                    ZoomAction(this, new ZoomActionEventArgs(false, true));
                }
            }
            else
                if (e.Command == ZOOMDOWNCMD)
                {
                    if (!e.Canceled && ZoomAction != null)
                    {
                        ZoomAction(this, new ZoomActionEventArgs(true, false));
                    }
                }

        }
        #endregion
    }
}
