using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Pellavan.Integration.Office.Outlook.Utils;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using stdole;
using Resources = Pellavan.Integration.Office.Outlook.Properties.Resources;

namespace Pellavan.Integration.Office.Outlook
{
    /// <summary>
    /// COM add-in entry point: Outlook loads it through this ProgId and Guid, and it serves the
    /// ribbon callbacks named in the ribbon XML.
    /// </summary>
    [ProgId("Pellavan.MSO.Addin")]
    [Guid("997967CE-2079-4FB1-898B-E3BD35473CF1")]
    [ComVisible(true)]
    public class Connect : OutlookBase, ICustomTaskPaneConsumer, FormRegionStartup, IDTExtensibility2, IRibbonExtensibility
    {
        /// <summary>
        /// Stays null until Office calls CTPFactoryAvailable, and OutlookAddin.CreateCTP returns
        /// null until then.
        /// </summary>
        internal ICTPFactory CTPFactory;

        /// <summary>  
        /// Returns the Custom Task Pane factory instance that was passed into the add-in on the AddInInstance argument.  
        /// </summary>  
        /// <param name="CTPFactoryInst">Microsoft.Office.Core.ICTPFactory</param>  
        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)
        {
            CTPFactory = CTPFactoryInst;
        }

        #region Form Region Factory

        /// <summary>
        /// Form region callbacks are required by FormRegionStartup, but this add-in supplies no
        /// regions, so every one returns null or does nothing.
        /// </summary>
        public object GetFormRegionStorage(string FormRegionName, object Item, int LCID, OlFormRegionMode FormRegionMode,
            OlFormRegionSize FormRegionSize)
        {
            return null;
        }

        public void BeforeFormRegionShow(FormRegion FormRegion)
        {
        }

        public object GetFormRegionManifest(string FormRegionName, int LCID)
        {
            return null;
        }

        public object GetFormRegionIcon(string FormRegionName, int LCID, OlFormRegionIcon Icon)
        {
            return null;
        }

        #endregion Form Region Factory

        #region IDTExtensibility2 Members

        /// <summary>
        /// Called when the add-in is loaded.
        /// </summary>
        /// <param name="application">The current Outlook Application object.</param>
        /// <param name="connectMode">Specifies how the add-in is being loaded.</param>
        /// <param name="addInInst">A System.__ComObject that is a reference to the COM add-in. Beginning in Outlook 2002, this parameter returns the 
        /// Microsoft.Office.Core.COMAddIn object for the add-in.</param>
        /// <param name="custom">A Type.Missing if the COM add-in was loaded by Outlook as a startup add-in. Beginning in Outlook 2002, if the 
        /// add-in was loaded by the Component Manager (located in the Outlook Options dialog, Other tab, Advanced button), this 
        /// parameter returns an array that list the indexes and values for each component that is being loaded in use.</param>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            // A host that is not an Outlook Application or COMAddIn reaches Init as null through
            // the "as" casts.
            OutlookAddin.Init(application as Microsoft.Office.Interop.Outlook.Application, addInInst as COMAddIn, this);
        }

        /// <summary>
        /// Called when the add-in is unloaded.
        /// </summary>
        /// <param name="disconnectMode">Specifies how the add-in is being unloaded.</param>
        /// <param name="custom">An empty array. Beginning in Outlook 2002, this parameter returns: Getting an array(0) (ext_AddInDisconnection) 
        /// in OnDisconnection means that Outlook itself is instructing the add-in to disconnect when it is in potential danger of becoming 
        /// unstable. Outlook will usually instruct an add-in to quit when it has detected some particularly bad behavior and does not want the add-in to 
        /// continue to destabilize Outlook. However, if Outlook does not have enough confidence in the add-in, it will not connect to it
        /// at all instead, and remove it from the list completely (although it is still available for the user to re-enable at a later date)</param>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            // Clears the static add-in references, so the OutlookAddin members that use
            // _AddInObject must not run after this.
            OutlookAddin.Shut();
        }

        /// <summary>
        /// Called when the host application collection of add-ins has changed.
        /// </summary>
        /// <param name="custom">An empty array. Beginning in Outlook 2002, this parameter is Type.Missing.</param>
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        /// Called when the host application has completed loading.
        /// </summary>
        /// <param name="custom">An empty array. Beginning in Outlook 2002, this parameter is Type.Missing.</param>
        public void OnStartupComplete(ref Array custom)
        {
        }

        /// <summary>
        /// Called before the host application unloads.
        /// </summary>
        /// <param name="custom">An empty array. Beginning in Outlook 2002, this parameter is Type.Missing.</param>
        public void OnBeginShutdown(ref Array custom)
        {
        }

        #endregion IDTExtensibility2 Members

        #region IRibbonExtensibility

        /// <summary>
        /// _Ribbon is static and shared by every Connect instance, so the last loaded ribbon wins.
        /// </summary>
        static object _Lock = new object();
        /// <summary>
        /// Only Ribbon_OnLoad writes this under _Lock; the invalidate methods read it without the
        /// lock.
        /// </summary>
        static IRibbonUI _Ribbon = null;

        /// <summary>
        /// Rewrites ProgIds and the account UID placeholder in the ribbon XML before Office parses
        /// it.
        /// </summary>
        public string ApplyRibbonSpecific(string ribbon)
        {
            return OutlookAddin.PatchRibbonXml(ribbon);
        }

        /// <summary>
        /// Returns an empty string, meaning no custom UI, when the ID is null or has no matching
        /// resource.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            if (ribbonID == null)
                return string.Empty;
            // Resource names cannot contain dots, so an ID such as "Microsoft.Outlook.Mail.Read"
            // is looked up as "Microsoft_Outlook_Mail_Read".
            var content = Properties.Resources.ResourceManager.GetObject(ribbonID.Replace(SeparatorDot, SeparatorUnderscore));
            if (content == null)
                return string.Empty;
            return ApplyRibbonSpecific(content.ToString());
        }

        /// <summary>
        /// Office calls this once per loaded ribbon, and the stored handle is used for later
        /// invalidation.
        /// </summary>
        public void Ribbon_OnLoad(IRibbonUI ribbon)
        {
            lock (_Lock)
            {
                _Ribbon = ribbon;
            }
        }

        /// <summary>
        /// Makes Office query every getVisible, getPressed and related callback again. Before
        /// Ribbon_OnLoad runs it does nothing.
        /// </summary>
        public void InvalidateRibbon()
        {
            if (_Ribbon == null)
                return;
            _Ribbon.Invalidate();
        }
        /// <summary>
        /// Refreshes only the named control; the id must match an id in the ribbon XML.
        /// </summary>
        public void InvalidateRibbonControl(string id)
        {
            if (_Ribbon == null)
                return;
            _Ribbon.InvalidateControl(id);
        }

        /// <summary>
        /// GroupPellavanWeb_GetVisible    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control visibility    boolean</returns>
        public bool GroupPellavanWeb_GetVisible(IRibbonControl control)
        {
            // Always hidden, whatever the window.
            return false;
        }

        /// <summary>
        /// GroupPellavan_GetVisible    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control visibility    boolean</returns>
        public bool GroupPellavan_GetVisible(IRibbonControl control)
        {
            // Context is the window hosting the ribbon; it is dynamic so Find can bind to the
            // overload for its runtime type.
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            // Windows that are not tracked inspectors, such as explorers, get no group.
            if (outlookInspector == null)
                return false;
            return outlookInspector.IsPellavanAllowed();
        }

        /// <summary>
        /// GroupPellavan_GetLabel    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control label    string</returns>
        public string GroupPellavan_GetLabel(IRibbonControl control)
        {
            // Also used as the visible group caption.
            return "Calvitor.io";
        }

        /// <summary>
        /// ButtonPellavanCTP_OnAction    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <param name="pressed">bool</param>
        public void ButtonPellavanCTP_OnAction(IRibbonControl control, bool pressed)
        {
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            if (outlookInspector == null)
                return;
            // pressed is the toggle state Office reports after the click, not the previous state.
            outlookInspector.ShowCTP(pressed);
        }

        /// <summary>
        /// ButtonPellavanCTP_GetImage    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Image stream    IPictureDisp</returns>
        public stdole.IPictureDisp ButtonPellavanCTP_GetImage(IRibbonControl control)
        {
            // Office needs an IPictureDisp, so the resource bitmap is converted on every call.
            return Resources.pellavan.ImageToPictureDisp();
        }

        /// <summary>
        /// ButtonPellavanCTP_GetPressed    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control state    boolean</returns>
        public bool ButtonPellavanCTP_GetPressed(IRibbonControl control)
        {
            // Keeps the toggle in step with the pane; if the pane is closed some other way, call
            // InvalidateRibbonControl so this is read again.
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            if (outlookInspector == null)
                return false;
            return outlookInspector.IsCTPVisible();
        }

        /// <summary>
        /// ButtonPellavanCTP_GetLabel    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control label    string</returns>
        public string ButtonPellavanCTP_GetLabel(IRibbonControl control)
        {
            return "Calvitor Spaces";
        }

        /// <summary>
        /// ButtonPellavanCTP_GetDescription    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control description    string</returns>
        public string ButtonPellavanCTP_GetDescription(IRibbonControl control)
        {
            return "Show Calvitor spaces panel";
        }

        /// <summary>
        /// ButtonPellavanCTP_GetScreentip    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control screen tip    string</returns>
        public string ButtonPellavanCTP_GetScreentip(IRibbonControl control)
        {
            return "Show Calvitor spaces";
        }

        /// <summary>
        /// ButtonPellavanCTP_GetSupertip    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control supertip    string</returns>
        public string ButtonPellavanCTP_GetSupertip(IRibbonControl control)
        {
            return "Show Calvitor spaces panel";
        }

        /// <summary>
        /// ButtonPellavanCTP_GetVisible    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control visibility    boolean</returns>
        public bool ButtonPellavanCTP_GetVisible(IRibbonControl control)
        {
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            if (outlookInspector == null)
                return false;
            // Shown only where the inspector allows the task pane, separate from the group's own
            // visibility.
            return outlookInspector.IsCTPAllowed();
        }

        /// <summary>
        /// ButtonPellavanCTP_GetEnabled    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control enabled    boolean</returns>
        public bool ButtonPellavanCTP_GetEnabled(IRibbonControl control)
        {
            // Always enabled; availability is controlled only by visibility.
            return true;
        }


        /// <summary>
        /// ButtonPellavanJoin_OnAction    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        public void ButtonPellavanJoin_OnAction(IRibbonControl control)
        {
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            if (outlookInspector == null)
                return;
            // Does nothing if the ribbon context is not a tracked inspector.
            outlookInspector.JoinMeeting();
        }

        /// <summary>
        /// ButtonPellavanJoin_GetImage    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Image stream    IPictureDisp</returns>
        public stdole.IPictureDisp ButtonPellavanJoin_GetImage(IRibbonControl control)
        {
            // Same conversion as the task pane image, using the join32 resource.
            return Resources.join32.ImageToPictureDisp();
        }

        /// <summary>
        /// ButtonPellavanJoin_GetLabel    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control label    string</returns>
        public string ButtonPellavanJoin_GetLabel(IRibbonControl control)
        {
            return "Join";
        }

        /// <summary>
        /// ButtonPellavanJoin_GetDescription    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control description    string</returns>
        public string ButtonPellavanJoin_GetDescription(IRibbonControl control)
        {
            return "Join";
        }

        /// <summary>
        /// ButtonPellavanJoin_GetScreentip    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control screentip    string</returns>
        public string ButtonPellavanJoin_GetScreentip(IRibbonControl control)
        {
            return "Join";
        }

        /// <summary>
        /// ButtonPellavanJoin_GetSupertip    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control supertip    string</returns>
        public string ButtonPellavanJoin_GetSupertip(IRibbonControl control)
        {
            return "Join";
        }

        /// <summary>
        /// ButtonPellavanJoin_GetVisible    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control visibility    boolean</returns>
        public bool ButtonPellavanJoin_GetVisible(IRibbonControl control)
        {
            OutlookInspector outlookInspector = OutlookInspector.Find((dynamic)control.Context);
            if (outlookInspector == null)
                return false;
            // Shown only where the inspector allows joining, for example meeting items.
            return outlookInspector.IsJoinAllowed();
        }

        /// <summary>
        /// ButtonPellavanJoin_GetEnabled    IRibbonControl
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        /// <returns>Control enabled    boolean</returns>
        public bool ButtonPellavanJoin_GetEnabled(IRibbonControl control)
        {
            return true;
        }

        #endregion IRibbonExtensibility
    }
}
