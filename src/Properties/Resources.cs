using System.Drawing;
using System.Reflection;

namespace BabayPaint.Properties
{
    /// <summary>
    /// The folder browser's icons: 16 px and 32 px folder and picture bitmaps. Each is a blank
    /// placeholder embedded in the program.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Load(string name)
        {
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(name));
        }

        internal static Bitmap GetFolderIcon16() { return Load("FolderIcon16.png"); }

        internal static Bitmap GetFolderIcon32() { return Load("FolderIcon32.png"); }

        internal static Bitmap GetPictureIcon16() { return Load("PictureIcon16.png"); }

        internal static Bitmap GetPictureIcon32() { return Load("PictureIcon32.png"); }
    }
}
