/*
 * Keeps a wrapper for each open Outlook inspector in one static list. Each wrapper hooks its
 * inspector's Close event when it is built, and Find looks it up by the Inspector reference; on
 * close the wrapper unhooks, leaves the list and deletes its task pane. The pane is built on the
 * first request to show it and bound to the inspector's appointment, and each change of its
 * visibility refreshes the ribbon toggle. Joining opens the first https link in the appointment
 * body.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Pellavan.Integration.Office.Outlook.UI;

namespace Pellavan.Integration.Office.Outlook
{
    /// <summary>
    /// One open Outlook inspector that the add-in tracks, with its task pane; it leaves the list
    /// when the inspector closes.
    /// </summary>
    public class OutlookInspector : OutlookBase
    {
        private const string CTPTitle = "Calvitor Spaces";
        private const string ButtonCTP = "ButtonPellavanCTP";
        private static readonly Regex JoinLink = new Regex(@"https://\S+");
        private static readonly List<OutlookInspector> _Inspectors = new List<OutlookInspector>();

        private readonly Inspector _Inspector;
        private CustomTaskPane _CTP = null;

        internal OutlookInspector(OutlookApplication application, Inspector inspector)
        {
            _Inspector = inspector;
            ((InspectorEvents_10_Event)_Inspector).Close += Inspector_Close;
            lock (_Inspectors)
            {
                _Inspectors.Add(this);
            }
        }

        public static OutlookInspector Find(Inspector inspector)
        {
            lock (_Inspectors)
            {
                // Matches by reference to the Inspector given to the constructor, and gives null
                // for an inspector that was never wrapped or has already closed.
                return _Inspectors.Find(i => i._Inspector == inspector);
            }
        }

        /// <summary>
        /// Any other ribbon context, such as an explorer, has no tracked inspector.
        /// </summary>
        public static OutlookInspector Find(object context)
        {
            // Overloads bind at compile time, so a context held as object, as
            // IRibbonControl.Context is, comes here even when it is an Inspector; it must be cast
            // to Inspector to reach the lookup above.
            return null;
        }

        private void Inspector_Close()
        {
            ((InspectorEvents_10_Event)_Inspector).Close -= Inspector_Close;
            lock (_Inspectors)
            {
                _Inspectors.Remove(this);
            }
            if (_CTP != null)
            {
                _CTP.VisibleStateChange -= CTP_VisibleStateChange;
                _CTP.Delete();
                _CTP = null;
            }
        }

        public bool IsPellavanAllowed()
        {
            return _Inspector.CurrentItem is AppointmentItem;
        }

        public bool IsCTPAllowed()
        {
            return IsPellavanAllowed();
        }

        public bool IsCTPVisible()
        {
            return _CTP != null && _CTP.Visible;
        }

        public void ShowCTP(bool show)
        {
            if (_CTP == null)
            {
                if (!show)
                    return;
                _CTP = OutlookAddin.CreateCTP(CTPTitle, _Inspector);
                // CreateCTP gives null until the task-pane factory has been handed in, and the
                // request is then dropped, leaving IsCTPVisible false.
                if (_CTP == null)
                    return;
                ((MainPaneWeb)_CTP.ContentControl).Bind(new AppContext((AppointmentItem)_Inspector.CurrentItem));
                // This is subscribed before Visible is set below, so the change made by this same
                // call also refreshes the toggle.
                _CTP.VisibleStateChange += CTP_VisibleStateChange;
            }
            _CTP.Visible = show;
        }

        private void CTP_VisibleStateChange(CustomTaskPane pane)
        {
            // The pane may be closed by its own close button, so the toggle is read again.
            OutlookAddin.InvalidateRibbonControl(ButtonCTP);
        }

        private string GetJoinLink()
        {
            var item = _Inspector.CurrentItem as AppointmentItem;
            if (item == null)
                return null;
            Match link = JoinLink.Match(item.Body);
            return link.Success ? link.Value : null;
        }

        public bool IsJoinAllowed()
        {
            return GetJoinLink() != null;
        }

        public void JoinMeeting()
        {
            string link = GetJoinLink();
            if (link == null)
                return;
            // Mono's shell execute opens no URLs; xdg-open is the default handler there.
            if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
                Process.Start("xdg-open", link);
            else
                Process.Start(link);
        }
    }
}
