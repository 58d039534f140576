/*
 * When a sent command begins with the identifier openMenu and was not canceled, raises MenuOpen
 * with the string value the parser holds next.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    [PRIVOLIAPluginInfo("{292F2A33-FAFD-46f7-BCE2-9786FC422425}", PublicName="Menu Command Handler", Version="1.0", Description="Service that will raise en event when a Command Menu is parsed.", Categories=new String[]{"Advanced"})]
    public class MenuCommandHandlerPlugin :  CVKCommandHandlerBase, IMenuCommandHandlerService
    {
        const string CMDMenu = "openMenu";
        #region IMenuCommandHandlerService implementation
        public event MenuOpenEventHandler MenuOpen;
        #endregion

        // Left empty, so commands pass through unchanged before sending; matching happens only
        // after sending, where cancellation is known.
        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {
        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            CommandParser parser = new CommandParser(e.Command);
            string id;
            if ((parser.IsIdentifier(out id) && (id == CMDMenu) && !e.Canceled))
            {
                // openMenu followed by a string token raises the event with that string; openMenu
                // followed by anything else throws CommandException instead.
                if (parser.CurrentToken != CommandParser.Token.String)
                    throw new CommandException(((ICVKLivePlugin)Proxy).PRIVOLIAContext, "MenuCommand needs a String");

                // With no subscribers a matching command is accepted without any further effect.
                if (MenuOpen != null)
                    MenuOpen(this, new MenuOpenEventArgs(parser.StringValue));
            }
        }
    }
}
