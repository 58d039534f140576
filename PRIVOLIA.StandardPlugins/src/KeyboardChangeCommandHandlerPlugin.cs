/*
 * Handles keyboard change commands once they have been sent and were not cancelled. It parses a
 * parenthesised string argument and makes the context's keyboard of that name current. Nothing is
 * done while a command is still being sent.
 */
using System;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Makes the keyboard named by a <c>Keyboard.Change("name")</c> command the current one; a name
    /// the context does not hold changes nothing.
    /// </summary>
    [PRIVOLIAPluginInfo("{072DB4C7-2757-4DDC-9AC2-EE6A2C805F44}", PublicName = "Keyboard Change Command Handler",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class KeyboardChangeCommandHandlerPlugin : CVKCommandHandlerBase, IKeyboardChangeService
    {
        private const string KEYBOARDCHANGECMD = "Keyboard.Change";

        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {
        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            CommandParser parser = new CommandParser(e.Command);
            string name;
            // The identifier is matched first, so any other command passes through untouched.
            if (parser.MatchIdentifier(KEYBOARDCHANGECMD) && !e.Canceled)
            {
                // Once the identifier has matched, a missing parenthesis or a missing string
                // throws a CommandException; Keyboard.Change alone fails here.
                if (!(parser.Match(CommandParser.Token.OpenParenthesis) && parser.IsString(out name)
                    && parser.Match(CommandParser.Token.CloseParenthesis)))
                    throw new CommandException(Proxy.CVKContext, "Keyboard.Change command expects a keyboard name: Keyboard.Change(\"name\").");
                // The lookup result is checked for null before the current keyboard is set.
                VKeyboard keyboard = Proxy.CVKContext[name];
                if (keyboard != null)
                    Proxy.CVKContext.CurrentKeyboard = keyboard;
            }
        }
    }
}
