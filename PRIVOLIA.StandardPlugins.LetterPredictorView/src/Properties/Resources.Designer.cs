namespace PRIVOLIA.StandardPlugins.LetterPredictorView.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("PRIVOLIA.StandardPlugins.LetterPredictorView.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>Shown in the dynamic keys list for a key without label.</summary>
        internal static string noKeyLabel { get { return ResourceManager.GetString("noKeyLabel"); } }

        /// <summary>The stock keyboard of the letter predictor (telralioKeyboard.xml), as <see cref="PRIVOLIA.Kernel.CVKContext.Import"/> reads it.</summary>
        internal static string telralioKeyboard { get { return ResourceManager.GetString("telralioKeyboard"); } }
    }
}
