/*
 * Turns sent commands into fading notifications for other components. After each command is sent,
 * OnCommandSent parses either Fading(name, duration, initial, target), with opacities given in
 * percent, or UnFading. A well-formed Fading call goes through GoFade, which converts the
 * opacities to the 0 to 1 range and raises the Fading event, while UnFading raises WakeUp through
 * UnFade. A malformed Fading call raises a CommandException, and a canceled command triggers
 * neither event.
 */
using System;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;
using PRIVOLIA.Kernel.Basic;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    /// <summary>
    /// FadingCommandHandlerPlugin can interpret fading command like :
    /// Fading(name_of_form_fading, duration, initial_opacity, target_opacity) or UnFading
    /// and it is sends a Fading event or UnFading event throw Services.
    /// </summary>
    [PRIVOLIAPluginInfo("{A3DDF34E-8556-47af-9789-D2EF993D5EF9}", PublicName = "Fading Command Handler",
        Categories = new string[] { "Advanced" }, Version = "0.9")]
    public class FadingCommandHandlerPlugin : CVKCommandHandlerBase, IFadingCommandHandlerService,ICVKService
    {
        private const string FadingCMD = "Fading";
        private const string UnFadingCMD = "UnFading";

        #region IService Members

        #region Events
        public event FadingEventHandler Fading;
        public event EventHandler WakeUp;
        #endregion

    #endregion
    #region Commands Handling

    // Nothing is done before a command is sent; parsing happens only in OnCommandSent.
    protected override void OnCommandSending(object sender, CommandSendingEventArgs e)
    {
    }

    protected override void OnCommandSent(object sender, CommandSentEventArgs e)
    {
        CommandParser parser = new CommandParser(e.Command);
        string fadingObjectName;
        double duration;
        double initialOpacity;
        double targetOpacity;

        if (parser.MatchIdentifier(FadingCMD)&&!e.Canceled)
        {
                // Every token must match in exactly this order. The first failed match
                // short-circuits into the usage exception, so a wrong separator and a missing
                // argument are reported the same way.
                if (parser.Match(CommandParser.Token.OpenParenthesis) && parser.IsString(out fadingObjectName) && parser.MatchIsolatedChar(',') && parser.IsNumber(out duration) && parser.MatchIsolatedChar(',')
                                && parser.IsNumber(out initialOpacity) && parser.MatchIsolatedChar(',') && parser.IsNumber(out targetOpacity) && parser.Match(CommandParser.Token.CloseParenthesis))
                {
                    // Converts percent to a fraction, so 50 becomes 0.5. A value such as 150 gives
                    // 1.5, which GoFade then replaces with 1.
                    initialOpacity = initialOpacity / 100 ; 
                    targetOpacity = targetOpacity / 100 ; 
                    // The int cast truncates the duration to whole seconds, so 2.9 becomes 2.
                    GoFade(fadingObjectName, (int)duration, (float)initialOpacity, (float)targetOpacity);
                }
                else
                {
                    throw new CommandException(Proxy.CVKContext,
                        "Usage for this command :\n  Fading( name_of_form_fading, duration, initialOpacity, targetOpacity ) \n name_of_form_fading : string / duration : second / opacities in percent. \nUses only integers numbers.");
                }

        }
        if (parser.MatchIdentifier(UnFadingCMD) && !e.Canceled)
        {
            UnFade();
        }

    }
    #endregion
    #region Send Events

    /// <summary>
    /// Sends a fading event with optional duration in seconds.
    /// </summary>
    /// <param name="fadingObjectName">form to fade</param>
    /// <param name="duration">duration of the fading</param>
    /// <param name="initialOpacity">initial opacity of the form</param>
    /// <param name="minimumOpacity">minimum opacity of the form</param>
    public void GoFade(string fadingObjectName, int duration, float initialOpacity, float minimumOpacity)
    {
        // Out-of-range opacities fall back to 1, fully opaque, rather than being rejected; for
        // example -0.2 becomes 1.
        if (initialOpacity > 1 || initialOpacity < 0) initialOpacity = 1;
        if (minimumOpacity > 1 || minimumOpacity < 0) minimumOpacity = 1;

        // Without subscribers the call does nothing.
        if (Fading != null)
            Fading(this,
                new FadingEventArgs(fadingObjectName, duration, initialOpacity, minimumOpacity));
    }

    /// <summary>
    /// Sends a UnFade event.
    /// </summary>
    public void UnFade()
    {
        if (WakeUp != null)
            WakeUp(this, new EventArgs());
    }
    #endregion
    }
}
