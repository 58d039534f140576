namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties
{
    /// <summary>
    /// Strongly typed access to the images and strings of Resources.resx.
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
                    resourceMan = new global::System.Resources.ResourceManager("PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap add { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("add"); } }
        internal static System.Drawing.Bitmap cut { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cut"); } }
        internal static System.Drawing.Bitmap delete { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("delete"); } }
        internal static System.Drawing.Bitmap page_copy { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("page_copy"); } }
        internal static System.Drawing.Bitmap paste_plain { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("paste_plain"); } }
        internal static System.Drawing.Bitmap resultset_next { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("resultset_next"); } }

        /// <summary>Text and key of the default (empty) name. Zones, Layouts and Default must differ: they are node keys.</summary>
        internal static string Default { get { return ResourceManager.GetString("Default"); } }
        internal static string Layouts { get { return ResourceManager.GetString("Layouts"); } }
        internal static string Zones { get { return ResourceManager.GetString("Zones"); } }
    }
}
