/*
 * Hosts web content in a WebBrowser whose site also acts as the control's internet security
 * manager. CreateWebBrowserSiteBase installs BrowserSite, and QueryService hands the site's own
 * interface back when the security-manager service is requested, so ProcessUrlAction is consulted
 * for URL actions. Pages under AppHost get their actions allowed, MapUrlToZone and GetSecurityId
 * defer to the engine's defaults, and the remaining members accept calls without storing or
 * returning data.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Pellavan.Integration.Office.Outlook.UI
{
    public class Browser : System.Windows.Forms.WebBrowser
    {
        /// <summary>
        /// WebBrowser calls this when it creates its site; returning BrowserSite is what puts the
        /// custom security manager in front of the browser engine.
        /// </summary>
        protected override System.Windows.Forms.WebBrowserSiteBase CreateWebBrowserSiteBase()
        {
            return new Browser.BrowserSite(this);
        }

        protected override void OnProgressChanged(System.Windows.Forms.WebBrowserProgressChangedEventArgs e)
        {
            base.OnProgressChanged(e);
        }

        protected override void OnNavigating(System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            base.OnNavigating(e);
        }

        protected override void OnNavigated(System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            base.OnNavigated(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected class BrowserSite : WebBrowserSite, IServiceProvider, IInternetSecurityManager, IDisposable
        {
            /// <summary>
            /// Origin of the web app that MainPaneWeb loads; only its pages are granted URL actions.
            /// </summary>
            private const string AppHost = "https://app.example/";

            public BrowserSite(WebBrowser host)
              : base(host)
            { }

            /// <summary>
            /// Only the security-manager service GUID is answered. The site's own COM identity is
            /// queried for the requested riid, and the temporary IUnknown is then released because
            /// QueryInterface adds its own reference to the returned pointer. Any other service
            /// gets a zero pointer and E_NOINTERFACE.
            /// </summary>
            public Result QueryService(ref Guid guid, ref Guid riid, out IntPtr service)
            {
                if (guid == typeof(IInternetSecurityManager).GUID)
                {
                    IntPtr objForIUnknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(this);
                    Result result = (Result)System.Runtime.InteropServices.Marshal.QueryInterface(objForIUnknown, ref riid, out service);
                    System.Runtime.InteropServices.Marshal.Release(objForIUnknown);
                    return result;
                }
                service = IntPtr.Zero;
                return Result.E_NOINTERFACE;
            }

            Result IInternetSecurityManager.SetSecuritySite(IntPtr pSite)
            {
                return Result.S_OK;
            }

            Result IInternetSecurityManager.GetSecuritySite(out IntPtr pSite)
            {
                pSite = IntPtr.Zero;
                return Result.S_OK;
            }

            /// <summary>
            /// INET_E_DEFAULT_ACTION makes the engine use its own zone mapping; the zero only fills
            /// the out parameter.
            /// </summary>
            Result IInternetSecurityManager.MapUrlToZone(string pwszUrl, out uint pdwZone, uint dwFlags)
            {
                pdwZone = 0U;
                return Result.INET_E_DEFAULT_ACTION;
            }

            Result IInternetSecurityManager.GetSecurityId(string pwszUrl, IntPtr pbSecurityId, ref uint pcbSecurityId, ref uint dwReserved)
            {
                return Result.INET_E_DEFAULT_ACTION;
            }

            Result IInternetSecurityManager.ProcessUrlAction(string pwszUrl, uint dwAction, IntPtr pPolicy, uint cbPolicy, IntPtr pContext, uint cbContext, uint dwFlags, uint dwReserved)
            {
                if (!pwszUrl.ToLowerInvariant().StartsWith(AppHost))
                    return Result.INET_E_DEFAULT_ACTION;
                // URLPOLICY_ALLOW
                if (cbPolicy >= 4)
                    System.Runtime.InteropServices.Marshal.WriteInt32(pPolicy, 0);
                // The policy is written only when the buffer holds at least a 32-bit value, and
                // S_OK tells the engine to use it instead of its own.
                return Result.S_OK;
            }

            /// <summary>
            /// Reports success with no policy data and zero length, whatever key is asked for.
            /// </summary>
            Result IInternetSecurityManager.QueryCustomPolicy(string pwszUrl, ref Guid guidKey, out IntPtr ppPolicy, out uint pcbPolicy, IntPtr pContext, uint cbContext, uint dwReserved)
            {
                ppPolicy = IntPtr.Zero;
                pcbPolicy = 0U;
                return Result.S_OK;
            }

            Result IInternetSecurityManager.SetZoneMapping(uint dwZone, string lpszPattern, uint dwFlags)
            {
                return Result.S_OK;
            }

            Result IInternetSecurityManager.GetZoneMappings(uint dwZone, out System.Runtime.InteropServices.ComTypes.IEnumString ppenumString, uint dwFlags)
            {
                ppenumString = null;
                return Result.S_OK;
            }
        }
    }
}
