using System.Drawing;

namespace DownloadSystem.Properties
{
    /// <summary>
    /// The program's image resources, embedded in the assembly.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// UcProgess's sprite sheet, 200 x 75: background, overlay and fill rows, each 25 px high.
        /// </summary>
        internal static Bitmap pnl_BackgroundImage
        {
            get
            {
                return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("DownloadSystem.Properties.pnl_BackgroundImage.png"));
            }
        }
    }
}
