using System;
using System.Runtime.InteropServices;
using Pellavan.Integration.Office.Outlook;
using Pellavan.Integration.Office.Outlook.UI;

namespace Pellavan.Integration
{
    /// <summary>
    /// Creates the managed inner object of a COM aggregate whose outer object is supplied by a
    /// native host.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class Aggregator : IManagedAggregator
    {
        public void CreateAggregatedInstance(string type, IntPtr pOuter, out IntPtr pInner)
        {
            pInner = IntPtr.Zero;
            object inner = null;
            switch (type.ToUpperInvariant())
            {
                case "ADDIN":
                    inner = new Connect();
                    break;
                case "CTP":
                    inner = new MainPaneWeb();
                    break;
            }
            // An unmatched type leaves inner null and is passed to CreateAggregatedObject as
            // such.
            // The reference that CreateAggregatedObject returns goes to the caller with pInner.
            pInner = Marshal.CreateAggregatedObject(pOuter, inner);
        }
    }
}
