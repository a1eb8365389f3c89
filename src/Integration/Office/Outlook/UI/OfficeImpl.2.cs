using System.Runtime.InteropServices;

namespace Pellavan.Integration.Office.Outlook.UI
{
    /// <summary>
    /// COM-visible holder so the hosted page can reach the context object.
    /// </summary>
    [ComVisible(true)]
    public class OfficeImpl
    {
        private OfficeContext ai;

        public OfficeContext context
        {
            get { return ai; }
            set { ai = value; }
        }
    }
}
