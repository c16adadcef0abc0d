/*
 * Loads the assembly's embedded resources through a single ResourceManager, created on the first
 * read of ResourceManager. The ooziewebapitask property returns the stored "ooziewebapitask"
 * object cast to Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace GalbeNor.SqlServer.Hadoop.Properties
{
    /// <summary>
    /// The images of this assembly, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager(typeof(Resources));
                return resourceManager;
            }
        }

        internal static Bitmap ooziewebapitask
        {
            get { return (Bitmap)ResourceManager.GetObject("ooziewebapitask"); }
        }
    }
}
