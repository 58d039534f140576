namespace PRIVOLIA.StandardPlugins.WordPredictorBasic.res
{
    /// <summary>
    /// Strongly typed access to the strings of WordPredictorBasicPlugin.resx (the editor's questions).
    /// </summary>
    internal class WordPredictorBasicPlugin
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("PRIVOLIA.StandardPlugins.WordPredictorBasic.res.WordPredictorBasicPlugin", typeof(WordPredictorBasicPlugin).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string areYouSure { get { return ResourceManager.GetString("areYouSure"); } }
        internal static string confirmDelete { get { return ResourceManager.GetString("confirmDelete"); } }
        internal static string confirmReinit { get { return ResourceManager.GetString("confirmReinit"); } }
    }
}
