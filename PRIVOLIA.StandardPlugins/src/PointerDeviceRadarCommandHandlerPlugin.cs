/*
 * Maps the commands of the radar keys onto two events. After a command has been sent and was not
 * cancelled, the parser tries Action, then Move, and looks up the quoted word in a fixed table. A
 * known word raises the matching event with its enum value. An unknown word or a missing string
 * throws a CommandException, while a command with neither identifier is ignored. Nothing is done
 * while a command is still being sent.
 */
using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel.Basic;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Turns the radar keys' commands into pointer requests: <c>Action"Radar|Cross|Drag|Click|DoubleClick|RightClick"</c>
    /// raises <see cref="PointerDeviceRadarActionCommandSent"/>, <c>Move"TL|T|TR|L|C|R|BL|B|BR"</c>
    /// raises <see cref="PointerDeviceRadarMoveCommandSent"/> (C centres the pointer).
    /// </summary>
    [PRIVOLIAPluginInfo("{AA3C7435-2B29-4501-B8C3-BD422EEBF04A}", PublicName = "Pointer Device Radar Command Handler",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class PointerDeviceRadarCommandHandlerPlugin : CVKCommandHandlerBase, IPointerDeviceRadarService
    {
        private const string ACTIONCMD = "Action";
        private const string MOVECMD = "Move";

        // The words are matched case-sensitively, because the dictionary uses the default string
        // comparer; "click" is rejected and throws.
        private static readonly Dictionary<string, PointerDeviceAction> Actions = new Dictionary<string, PointerDeviceAction>
        {
            { "Radar", PointerDeviceAction.RadarClick }, { "Cross", PointerDeviceAction.CrossClick },
            { "Drag", PointerDeviceAction.DragClick }, { "Click", PointerDeviceAction.Click },
            { "DoubleClick", PointerDeviceAction.DoubleClick }, { "RightClick", PointerDeviceAction.RightClick }
        };

        // C maps to None, so a Move "C" event carries no direction.
        private static readonly Dictionary<string, PointerDeviceDirections> Directions = new Dictionary<string, PointerDeviceDirections>
        {
            { "TL", PointerDeviceDirections.MoveTopLeft }, { "T", PointerDeviceDirections.MoveTop }, { "TR", PointerDeviceDirections.MoveTopRight },
            { "L", PointerDeviceDirections.MoveLeft }, { "C", PointerDeviceDirections.None }, { "R", PointerDeviceDirections.MoveRight },
            { "BL", PointerDeviceDirections.MoveBottomLeft }, { "B", PointerDeviceDirections.MoveBottom }, { "BR", PointerDeviceDirections.MoveBottomRight }
        };

        public event PointerDeviceActionCommandEventHandler PointerDeviceRadarActionCommandSent;

        public event PointerDeviceMoveCommandEventHandler PointerDeviceRadarMoveCommandSent;

        protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
        {
        }

        protected override void OnCommandSent(object sender, CommandSentEventArgs e)
        {
            CommandParser parser = new CommandParser(e.Command);
            string name;
            PointerDeviceAction action;
            PointerDeviceDirections direction;
            // Checked before any parsing, so a cancelled command raises nothing and never throws.
            if (e.Canceled) return;
            // The string follows the identifier directly, with no parentheses, as in
            // Action"Click".
            if (parser.MatchIdentifier(ACTIONCMD))
            {
                if (!parser.IsString(out name) || !Actions.TryGetValue(name, out action))
                    throw new CommandException(Proxy.CVKContext, "Action command expects one of \"Radar\", \"Cross\", \"Drag\", \"Click\", \"DoubleClick\", \"RightClick\".");
                // With no subscriber the event is skipped, so a valid command with no listener
                // does nothing.
                if (PointerDeviceRadarActionCommandSent != null)
                    PointerDeviceRadarActionCommandSent(this, new PointerDeviceActionCommandEventArgs(action));
            }
            else if (parser.MatchIdentifier(MOVECMD))
            {
                if (!parser.IsString(out name) || !Directions.TryGetValue(name, out direction))
                    throw new CommandException(Proxy.CVKContext, "Move command expects one of \"TL\", \"T\", \"TR\", \"L\", \"C\", \"R\", \"BL\", \"B\", \"BR\".");
                if (PointerDeviceRadarMoveCommandSent != null)
                    PointerDeviceRadarMoveCommandSent(this, new PointerDeviceMoveCommandEventArgs(direction));
            }
        }
    }
}
