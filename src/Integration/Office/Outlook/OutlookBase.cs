/*
 * Base holding the separators GetCustomUI uses to turn ribbon IDs into resource names.
 */
using System.Runtime.InteropServices;

namespace Pellavan.Integration.Office.Outlook
{
    [ComVisible(true)]
    public class OutlookBase
    {
        internal const string SeparatorDot = ".";
        internal const string SeparatorUnderscore = "_";
    }
}
