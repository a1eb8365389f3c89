/*
 * Exposes AxHost's protected static picture converters by subclassing it; icons are converted to a
 * bitmap first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pellavan.Integration.Office.Outlook.Utils
{
    public class ImageConverter : AxHost
    {
        /// <summary>
        /// The base constructor needs a CLSID string; an empty one is enough because no instance is
        /// ever created.
        /// </summary>
        private ImageConverter()
            : base(String.Empty)
        {
        }

        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }

        public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
        {
            return ImageToPictureDisp(icon.ToBitmap());
        }

        public static Image PictureDispToImage(stdole.IPictureDisp picture)
        {
            return GetPictureFromIPicture(picture);
        }
    }
}
