/*
 * Names five context states; None is zero, the default for an unset value.
 */
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace Pellavan.Integration.Office.Outlook.UI
{
    public enum AppContextState
    {
        None,
        AskLogout,
        NewTopic,
        HasInvite,
        AskDelete
    }
}
