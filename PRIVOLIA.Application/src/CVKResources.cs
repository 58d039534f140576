/*
 * Gives typed access to the strings and the logo bitmap of the CVKResources resource set, each
 * property looking its key up through one ResourceManager created on first use.
 */
using System.Drawing;
using System.Resources;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// Strongly typed access to the strings and images of CVKResources.resx.
    /// </summary>
    internal class CVKResources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Built once, on first read, for the base name in this class's assembly; later reads reuse
        /// it.
        /// </summary>
        private static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("PRIVOLIA.Application.CVKResources", typeof(CVKResources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Looked up on each call, so the current UI culture applies; a key not in the resources
        /// gives null.
        /// </summary>
        internal static string ExceptionRaisedTitle { get { return ResourceManager.GetString("ExceptionRaisedTitle"); } }
        internal static string selectKb { get { return ResourceManager.GetString("selectKb"); } }
        internal static string selectPlugin { get { return ResourceManager.GetString("selectPlugin"); } }
        internal static string restartCVK { get { return ResourceManager.GetString("restartCVK"); } }
        internal static string samePlugin { get { return ResourceManager.GetString("samePlugin"); } }
        internal static string saveKb { get { return ResourceManager.GetString("saveKb"); } }
        internal static Bitmap logo_cvk_32x32 { get { return (Bitmap)ResourceManager.GetObject("logo_cvk_32x32"); } }
    }
}
