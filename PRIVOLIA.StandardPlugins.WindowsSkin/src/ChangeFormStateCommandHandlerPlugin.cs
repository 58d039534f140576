/*
 * Turns "minimize" and "maximize" text commands into form-state events that carry a form name.
 * Before a command is sent, OnCommandSending parses it. If it starts with either identifier
 * followed by a string token, it raises ChangingState for that form. After a minimize command is
 * sent and not canceled, OnCommandSent raises ChangeState. ActionStatus maps a status to one of
 * the two events, with the flag true for minimizing states and false for the others. Both
 * overrides throw CommandException when the identifier is not followed by a string token.
 */
using System;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    [PRIVOLIAPluginInfo("{249741D1-C02A-49fe-9EA6-8CD65B555B3D}", 
        Version = "1.0", 
        PublicName = "Change Form State",
        Categories = new string[]{"Advanced"})]
    public class ChangeFormStateCommandHandlerPlugin : CVKCommandHandlerBase,
        IChangeFormStateCommandHandlerService
    {
        #region Contants
        private const string CMDMinimize = "minimize";
        private const string CMDMaximize = "maximize";
        #endregion Contants

        // ChangingState is raised from the sending phase, before the command goes out, while
        // ChangeState is raised from the sent phase.
        public event ChangeFormStateEventHandler ChangingState;
        public event ChangeFormStateEventHandler ChangeState;

        #region CVKCommandHandlerBase overrides
        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {
            // A new parser is built from the raw command text on every call, so no parsing state
            // is kept between commands.
            CommandParser parser = new CommandParser(e.Command);
            if (parser.MatchIdentifier(CMDMinimize))
            {
                // The form name must be a string token, as in minimize "Main". Anything else
                // aborts the command with a CommandException built from the plugin's live context.
                if (parser.CurrentToken != CommandParser.Token.String)
                {
                    throw new CommandException(((ICVKLivePlugin)Proxy).
                    CVKContext, "This command attempt a string\n " + 
                    "Usage: minimize\"<form-name>\"");
                }
                ActionStatus(parser.StringValue, CVKFormActionStatus.BeingMinimized);
            }

            if (parser.MatchIdentifier(CMDMaximize))
            {
                if (parser.CurrentToken != CommandParser.Token.String)
                {
                    throw new CommandException(((ICVKLivePlugin)Proxy).CVKContext, 
                        "This command attempt a string\n " + 
                        "Usage: minimize\"<form-name>\"");
                }
                ActionStatus(parser.StringValue, CVKFormActionStatus.BeingMaximized);
            }
        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            CommandParser parser = new CommandParser(e.Command);
            // A canceled command raises no ChangeState, even if it was announced earlier through
            // ChangingState.
            if (!e.Canceled && parser.MatchIdentifier(CMDMinimize))
            {
                if (parser.CurrentToken != CommandParser.Token.String)
                {
                    throw new CommandException(
                        ((ICVKLivePlugin)Proxy).CVKContext, 
                        "This command attempt a string\n " + 
                        "Usage: minimize\"<form-name>\"");
                }
                ActionStatus(parser.StringValue, CVKFormActionStatus.Minimized);
            }
        }
        #endregion

        // Public so callers can raise the events directly. A status value not listed in the switch
        // raises nothing.
        public void ActionStatus(string formToProcess, CVKFormActionStatus status)
        {
            switch (status)
            {
                // For example, ActionStatus("Main", Minimized) raises ChangeState with form "Main"
                // and flag true.
                case CVKFormActionStatus.Minimized: // raise the Hide
                    // An event with no subscribers is null, so it is checked before being invoked.
                    if (ChangeState != null)
                    {
                        ChangeState(this, 
                            new ChangeFormStateEventArgs(formToProcess, true));
                    }
                    break;
                case CVKFormActionStatus.NotMinimized: // raise the Show
                    if (ChangeState != null)
                    {
                        ChangeState(this, 
                            new ChangeFormStateEventArgs(formToProcess, false));
                    }
                    break;
                case CVKFormActionStatus.BeingMaximized:
                    if (ChangingState != null)
                    {
                        ChangingState(this, 
                            new ChangeFormStateEventArgs(formToProcess, false));
                    }
                    break;
                case CVKFormActionStatus.BeingMinimized:
                    if (ChangingState != null)
                    {
                        ChangingState(this, 
                            new ChangeFormStateEventArgs(formToProcess, true));
                    }
                    break;
            }
        }
    }
}
