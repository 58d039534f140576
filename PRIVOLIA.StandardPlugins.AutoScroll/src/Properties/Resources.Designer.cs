namespace PRIVOLIA.StandardPlugins.AutoScroll.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx.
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
                    resourceMan = new global::System.Resources.ResourceManager("PRIVOLIA.StandardPlugins.AutoScroll.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap _1004 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("1004"); } }
        internal static System.Drawing.Bitmap Key_Down_CVK_3 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Key_Down_CVK_3"); } }
        internal static System.Drawing.Bitmap Key_Up_CVK_3 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Key_Up_CVK_3"); } }
    }
}
