/*
 * Wraps a raw window handle, stored unchecked, as an IWin32Window so WinForms APIs can take a
 * native window as owner.
 */
using System;
using System.Windows.Forms;

namespace Pellavan.Integration.Office.Outlook.Utils
{
    public class ManagedWindow : IWin32Window
    {
        private IntPtr _handle;
        public IntPtr Handle
        {
            get
            {
                return _handle;
            }
        }

        public ManagedWindow(IntPtr handle)
        {
            _handle = handle;
        }
    }
}
