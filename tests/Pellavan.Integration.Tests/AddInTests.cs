using System;
using Microsoft.Office.Interop.Outlook;
using Pellavan.Integration.Office.Outlook;
using Pellavan.Integration.Office.Outlook.UI;
using OutlookStandIn;
using Xunit;

namespace Pellavan.Integration.Tests
{
    public class AddInTests
    {
        private const string Appointment = "Microsoft.Outlook.Appointment";

        [Fact]
        public void LoadTracksInspectorsAndQuitAndDisconnectShutDown()
        {
            Application application = Outlook.Application();
            // This inspector is opened before Connect, so the add-in must wrap inspectors already
            // open at load as well as those that NewInspector announces later.
            Inspector openBefore = application.Inspectors.Add(Outlook.Appointment("Before", ""));
            var host = new OutlookHost(application);
            host.Connect();
            Inspector openAfter = application.Inspectors.Add(Outlook.Appointment("After", ""));

            Assert.Same(host.AddInObject, OutlookAddin._AddInObject);
            Assert.Same(host.AddIn, OutlookAddin._AddIn);
            Assert.Equal(OutlookVersion.Outlook2KG, OutlookAddin._Application.Version);
            Assert.NotNull(OutlookInspector.Find(openBefore));
            Assert.NotNull(OutlookInspector.Find(openAfter));

            application.Quit();
            // Quit alone clears the inner Application reference. The add-in object and COMAddIn
            // are checked after Disconnect, which calls OnBeginShutdown and then OnDisconnection.
            Assert.Null(OutlookAddin._Application._Application);
            host.Disconnect();
            Assert.Null(OutlookAddin._AddInObject);
            Assert.Null(OutlookAddin._AddIn);
        }

        [Fact]
        public void TaskPaneComesFromTheFactoryOnceItIsHandedIn()
        {
            var host = Outlook.Load(factory: false);
            Assert.Null(OutlookAddin.CreateCTP("Pane", null));

            host.HandInFactory();
            // The factory knows only the ProgIds of the process's bitness.
            var pane = OutlookAddin.CreateCTP("Pane", null);
            Assert.IsType<MainPaneWeb>(pane.ContentControl);
            Assert.Equal("Pane", pane.Title);
            pane.Delete();
        }

        [Fact]
        public void RibbonXmlIsPatchedForBitnessAndAccount()
        {
            var connect = (Connect)Outlook.Load().AddInObject;
            string xml = connect.GetCustomUI(Appointment);

            // The namespace must name the shim's ProgId for this process's bitness, and no
            // unprefixed managed ProgId may remain anywhere in the XML.
            Assert.Contains("xmlns:x=\"" + OutlookHost.ProgIdShim + "Addin\"", xml);
            Assert.DoesNotContain("Pellavan.MSO.", xml);
            Assert.Contains("tag=\"" + Outlook.SectionUidHex + "\"", xml);
            // A null ribbon ID and any ribbon other than the appointment one get an empty string,
            // which gives Office no custom UI for them.
            Assert.Equal(string.Empty, connect.GetCustomUI(null));
            Assert.Equal(string.Empty, connect.GetCustomUI("Microsoft.Outlook.Mail.Read"));
        }

        [Fact]
        public void AccountUidComesOnlyFromTheCurrentUsersAccount()
        {
            var other = new Recipient("other@calvitor.example");
            other.PropertyAccessor.SetProperty(OutlookHost.PR_EMSMDB_SECTION_UID, new byte[] { 0xAB, 0xCD });
            var mine = new Recipient(Outlook.User);
            mine.PropertyAccessor.SetProperty(OutlookHost.PR_EMSMDB_SECTION_UID, Outlook.SectionUid);
            var application = new Application("16.0", new Recipient(Outlook.User), new Account(other), new Account(mine));
            var host = new OutlookHost(application);
            host.Connect();
            string xml = ((Connect)host.AddInObject).GetCustomUI(Appointment);
            // The other account comes first in Accounts, so this passes only if the add-in picks
            // the account by its user rather than taking the first one, whose UID would show as
            // ABCD.
            Assert.Contains("tag=\"" + Outlook.SectionUidHex + "\"", xml);

            // An account without the section UID leaves the placeholder.
            host = new OutlookHost(new Application("16.0", new Recipient(Outlook.User), new Account(new Recipient(Outlook.User))));
            host.Connect();
            xml = ((Connect)host.AddInObject).GetCustomUI(Appointment);
            // The stub's GetProperty throws COMException for a property never set, so this case
            // also shows that the add-in catches it and keeps the tag as it was.
            Assert.Contains("tag=\"00000000000000000000000000000000\"", xml);
        }

        [Fact]
        public void OnlyTheLoadedRibbonIsRefreshed()
        {
            var host = Outlook.Load();
            var connect = (Connect)host.AddInObject;
            connect.Ribbon_OnLoad(null);
            connect.InvalidateRibbon();
            connect.InvalidateRibbonControl("ButtonPellavanCTP");
            Assert.Empty(host.Ribbon.Invalidated);

            connect.Ribbon_OnLoad(host.Ribbon);
            OutlookAddin.InvalidateRibbon();
            OutlookAddin.InvalidateRibbonControl("ButtonPellavanJoin");
            Assert.Equal(new[] { "*", "ButtonPellavanJoin" }, host.Ribbon.Invalidated);
        }

        [Fact]
        public void FormRegionCallbacksSupplyNothing()
        {
            var connect = (Connect)Outlook.Load().AddInObject;
            Assert.Null(connect.GetFormRegionStorage("Region", null, 1033, OlFormRegionMode.olFormRegionRead, OlFormRegionSize.olFormRegionTypeAdjoining));
            Assert.Null(connect.GetFormRegionManifest("Region", 1033));
            Assert.Null(connect.GetFormRegionIcon("Region", 1033, OlFormRegionIcon.olFormRegionIconDefault));
            connect.BeforeFormRegionShow(null);
        }
    }
}
