/*
 * Types text into the focused window. After a sendKey command has been sent and was not cancelled,
 * its string argument goes to SendKeys.SendWait. Nothing is done while a command is still being
 * sent.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Types the text of a <c>sendKey "text"</c> command (SendKeys syntax, e.g. <c>sendKey "{ENTER}"</c>)
    /// into the focused window.
    /// </summary>
    [PRIVOLIAPluginInfo("{214161EF-DFDE-4785-94B0-2334599DB99A}", PublicName = "Send Key Command Handler",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class SendKeyCommandHandlerPlugin : CVKCommandHandlerBase, ISendKeyCommandHandlerService
    {
        private const string SENDKEYCMD = "sendKey";

        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {
        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            CommandParser parser = new CommandParser(e.Command);
            string text;
            if (parser.MatchIdentifier(SENDKEYCMD) && !e.Canceled)
            {
                // A sendKey without a string argument throws a CommandException instead of typing
                // nothing.
                if (!parser.IsString(out text))
                    throw new CommandException(Proxy.CVKContext, "sendKey command expects a string.");
                // SendWait returns only after the keys have been processed, so the command
                // handling waits until then.
                SendKeys.SendWait(text);
            }
        }
    }
}
