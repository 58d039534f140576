/*
 * Handles the launchApp command and also offers program launching as a service. OnCommandSending
 * rejects a launchApp command whose argument is not a string, and OnCommandSent hands that string
 * to LaunchApplication. LaunchApplication starts the program, raises ApplicationLaunched and
 * records what was started. If starting throws, it logs the error and lets the user pick an .exe
 * to try once more.
 */
using System;
using CK = PRIVOLIA.Kernel;
using CM = PRIVOLIA.Kernel.Basic;
using CK_Plugin = PRIVOLIA.Kernel.Plugin;
using CVKS = CVK.Services;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;


namespace PRIVOLIA.Plugins
{
    [CK_Plugin.PRIVOLIAPluginInfo(
       "{F50D60FC-F5A1-4bf4-A34F-02423DA5514C}",
       PublicName = "Application Launcher",
       Version = "1.0",
       Categories = new string[] { "Advanced" }
       )]
    public class LaunchAppComandHandlerPlugin : CVKS.CVKCommandHandlerBase, CVKS.ILaunchAppCommandHandlerService
    {
        #region CommandHandling

        const string LAUNCHCMD = "launchApp";

        // Cancels and throws only for launchApp without a string argument; commands with other
        // identifiers pass untouched.
        protected override void OnCommandSending(object sender, CVKS.CommandSendingEventArgs e)
        {
            CM.CommandParser parser = new CM.CommandParser(e.Command);
            string identifier;
            if (parser.IsIdentifier(out identifier) && identifier == LAUNCHCMD
                && parser.CurrentToken != CM.CommandParser.Token.String)
            {
                e.Canceled = true;
                throw new CVKS.CommandException(Proxy.CVKContext, "launchApp command expects a string.");
            }
        }

        protected override void OnCommandSent(object sender, CVKS.CommandSentEventArgs e)
        {
            CM.CommandParser parser = new CM.CommandParser(e.Command);
            string identifier;

            if (parser.IsIdentifier(out identifier) && identifier == LAUNCHCMD)
            {
                // Another handler may have canceled the command, in which case nothing is
                // launched.
                if (!e.Canceled)
                {
                    if (parser.CurrentToken != CM.CommandParser.Token.String)
                    {
                        throw new CVKS.CommandException(Proxy.CVKContext, "launchApp command expects a string.");
                    }

                    // The command supplies only the program name, so parameters are always empty
                    // on this path.
                    LaunchApplication(parser.StringValue, "");
                }
            }
        }

        #endregion

        #region ILaunchAppCommandHandlerService Members

        public event CVKS.LaunchAppEventHandler ApplicationLaunched;
        
        // Stored as name, a space, then parameters, so an empty parameter string leaves a trailing
        // space.
        private string _lastLaunchedApplicationName;

        public void LaunchApplication(string name, string parameters)
        {
            bool launched = false;

            try
            {

                // Disposing the Process object frees only the handle; the started program keeps
                // running.
                using (Process p = Process.Start( new ProcessStartInfo(name, parameters)))
                {
                    launched = true;
                    if (ApplicationLaunched != null)
                        ApplicationLaunched(this, new CVKS.LaunchAppEventArgs(name, parameters));

                    // Recorded after the event, so if a subscriber throws, the name is not kept
                    // and the exception is logged by the catch below.
                    _lastLaunchedApplicationName = name + " " + parameters;
                }

            }
            catch (System.Exception ex)
            {
                LogService.AddLogLine("LaunchApp \t File Not Found... : " + ex.Message);
            }
            finally
            {
                // The finally block also runs after a successful start, so this flag is what keeps
                // the file picker from appearing then; it is set as soon as the program has started,
                // so a failing ApplicationLaunched subscriber does not open the picker.
                if (!launched)
                {
                    OpenFileDialog choix = new OpenFileDialog();
                    choix.Filter = "Fichier .exe |*.exe;";
                    choix.InitialDirectory = @"C:\WINDOWS\System32";
                    // A canceled dialog ends the attempt silently, with only the first failure
                    // logged.
                    if (choix.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {

                            // The retry reuses the original parameters with the chosen file; if it
                            // fails too, the failure is only logged and the user is not asked
                            // again.
                            using (Process p = Process.Start(new ProcessStartInfo(choix.FileName, parameters)))
                            {
                                if (ApplicationLaunched != null)
                                    ApplicationLaunched(this, new CVKS.LaunchAppEventArgs(choix.FileName, parameters));

                                _lastLaunchedApplicationName = choix.FileName + " " + parameters;
                            }

                        }
                        catch (System.Exception ex)
                        {
                            LogService.AddLogLine("LaunchApp \t File Not Found again... : " + ex.Message);
                        }
                    
                    }
                    choix.Dispose();
                }
            }

        }



        // Null until a start has completed and all ApplicationLaunched subscribers have returned.
        public string LastLaunchedApplicationName
        {
            get { return _lastLaunchedApplicationName; }
        }
        #endregion
     }
}
