using System.Drawing;
using System.Resources;

namespace SBO.Properties
{
    /// <summary>
    /// The framework's images, read from Properties/Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// The resource manager of the embedded SBO.Properties.Resources resources.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get { return _resourceManager ?? (_resourceManager = new ResourceManager("SBO.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Bitmap delete => (Bitmap)ResourceManager.GetObject("delete");
        internal static Bitmap save => (Bitmap)ResourceManager.GetObject("save");
    }
}
