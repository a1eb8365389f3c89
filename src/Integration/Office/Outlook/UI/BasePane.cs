using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Pellavan.Integration.Office.Outlook.UI
{
    /// <summary>
    /// Base of the task pane controls; COM-visible, since Office hosts the pane's control as an
    /// ActiveX control created by its ProgId.
    /// </summary>
    [ComVisible(true)]
    public class BasePane : UserControl
    {
    }
}
