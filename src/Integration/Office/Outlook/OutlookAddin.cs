/*
 * Holds the add-in's process-wide state, set by Init on connection and cleared by Shut, and
 * rewrites ribbon XML before Outlook reads it. PatchRibbonXml swaps the generic ProgId prefix for
 * the bitness-specific one and then inserts the current user's account UID. CreateCTP uses the
 * same ProgId rewrite and depends on CTPFactoryAvailable having run.
 */
using System;
using System.Reflection;
using Extensibility;
using Microsoft.Office.Core;
using Office = Microsoft.Office.Core;

namespace Pellavan.Integration.Office.Outlook
{
    static class OutlookAddin
    {
        private const string ProgIdGeneric = "Pellavan.MSO.";
        private const string ProgIdWin32 = "Pellavan.MSO32.";
        private const string ProgIdWin64 = "Pellavan.MSO64.";

        /// <summary>
        /// Marker text that PatchAccountUid replaces; XML without it comes back unchanged.
        /// </summary>
        private const string AccountUID = "00000000000000000000000000000000";
        private const string PR_EMSMDB_SECTION_UID = "http://schemas.microsoft.com/mapi/proptag/0x3D150102";

        public static Connect _AddInObject = null;
        public static OutlookApplication _Application = null;
        public static COMAddIn _AddIn = null;

        public static void Init(Microsoft.Office.Interop.Outlook.Application application, COMAddIn addIn, Connect addInObject)
        {
            _AddInObject = addInObject;
            _AddIn = addIn;
            _Application = OutlookApplication.Create(application);
        }

        public static void Shut()
        {
            _AddIn = null;
            _AddInObject = null;
        }

        private static bool IsWin64()
        {
            // Pointer size shows the bitness of the running process: 8 bytes in 64-bit, 4 in
            // 32-bit.
            return IntPtr.Size == 8;
        }

        private static string PatchProgId(string s)
        {
            // Example: "Pellavan.MSO.CTP" becomes "Pellavan.MSO64.CTP" in 64-bit Office and
            // "Pellavan.MSO32.CTP" in 32-bit.
            s = s.Replace(ProgIdGeneric, IsWin64() ? ProgIdWin64 : ProgIdWin32);
            return s;
        }

        private static string PatchAccountUid(string s)
        {
            // Any exception is swallowed, and the string returns with whatever replacements were
            // already made.
            try
            {
                var nameSpace = _Application._Application.GetNamespace("MAPI");
                foreach (Microsoft.Office.Interop.Outlook.Account account in nameSpace.Accounts)
                {
                    // Only accounts whose user address matches the session's current user are
                    // used; once the first match replaces the marker, later matches find nothing
                    // left to replace.
                    if (nameSpace.CurrentUser.Address == account.CurrentUser.Address)
                    {
                        var pa = account.CurrentUser.PropertyAccessor;
                        string uid = pa.BinaryToString(pa.GetProperty(PR_EMSMDB_SECTION_UID));
                        s = s.Replace(AccountUID, uid);
                    }
                }
            }
            catch { }
            return s;
        }

        public static string PatchRibbonXml(string s)
        {
            s = PatchProgId(s);
            s = PatchAccountUid(s);
            return s;
        }

        public static void InvalidateRibbon()
        {
            _AddInObject.InvalidateRibbon();
        }

        public static void InvalidateRibbonControl(string id)
        {
            _AddInObject.InvalidateRibbonControl(id);
        }

        public static Microsoft.Office.Core.CustomTaskPane CreateCTP(string title, object parent)
        {
            // This stays null until Connect.CTPFactoryAvailable stores the factory; callers then
            // get null instead of a pane.
            if (_AddInObject.CTPFactory == null)
                return null;
            var progId = "Pellavan.MSO.CTP";
            progId = PatchProgId(progId);
            // A null parent is sent as Type.Missing, so the optional COM argument is omitted.
            return _AddInObject.CTPFactory.CreateCTP(progId, title, parent != null ? parent : Type.Missing);
        }
    }
}
