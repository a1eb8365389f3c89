/*
 * Static helpers for add-in code: a member read by name at run time, an image extension that
 * forwards to ImageConverter, and a wrapper that turns a window handle into a ManagedWindow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace Pellavan.Integration.Office.Outlook.Utils
{
    public static class OutlookUtils
    {
        public static object GetPropertyValue(object item, string propertyName)
        {
            // Reads a public instance property or field by name at run time. For COM objects,
            // InvokeMember dispatches through IDispatch.
            return item.GetType().InvokeMember(
                propertyName,
                System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.GetProperty
                | System.Reflection.BindingFlags.GetField,
                null,
                item,
                null);
        }
        /// <summary>
        /// Converts an image to the picture type that Office's ribbon image callbacks return.
        /// </summary>
        public static stdole.IPictureDisp ImageToPictureDisp(this Image image)
        {
            return ImageConverter.ImageToPictureDisp(image);
        }

        public static ManagedWindow ConvertToManaged(IntPtr hWnd)
        {
            return new ManagedWindow(hWnd);
        }
    }
}
