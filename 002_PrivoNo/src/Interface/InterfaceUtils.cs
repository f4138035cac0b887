/*
 * Loads a menu icon bitmap from the Files\MenuIcons folder next to the running assembly.
 */
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace PrivoNo.Interface
{
    public static class InterfaceUtils
    {
        /// <summary>
        /// Only the file-name part of iconName is used, so "img/pipe.png" resolves to pipe.png in
        /// that folder.
        /// </summary>
        public static BitmapImage GetIconImage(string iconName)
        {
            return new BitmapImage(
                new System.Uri(
                    Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), 
                        "Files\\MenuIcons",
                        Path.GetFileName(iconName))));
        }
    }
}
