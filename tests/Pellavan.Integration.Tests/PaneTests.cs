/*
 * Tests the task pane, its embedded browser, the scripting object the page sees, the roaming
 * settings storage and a few helpers directly, without loading the add-in through the host.
 * Several tests reach non-public members by reflection: the browser's OnNavigating, its site
 * factory and the storage field inside RoamingSettings. Each test creates and disposes its own
 * objects, and the registry test deletes the key it writes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Pellavan.Integration.Office.Outlook.Properties;
using Pellavan.Integration.Office.Outlook.UI;
using Pellavan.Integration.Office.Outlook.Utils;
using Pellavan.MSO.App.Storage;
using Xunit;

namespace Pellavan.Integration.Tests
{
    public class PaneTests
    {
        [Fact]
        public void PaneHostsTheWebAppAndShowsLoadingWhenItIsSlow()
        {
            using (var pane = new MainPaneWeb())
            {
                // Single fails if the pane holds more than one browser or button at top level, so
                // this pins the layout to exactly one of each.
                var browser = pane.Controls.OfType<Browser>().Single();
                var button = pane.Controls.OfType<Button>().Single();
                Assert.Equal("Loading...", button.Text);
                Assert.True(browser.Visible);
                Assert.False(button.Visible);
                // The page's scripting object is an OfficeImpl;
                // PageReadsAndWritesTheBoundAppointment later casts it back to reach the
                // page-facing API.
                Assert.IsType<OfficeImpl>(browser.ObjectForScripting);

                // The first navigation, to the app, goes on although no document has loaded yet.
                typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(browser, new object[] { new WebBrowserNavigatingEventArgs(new Uri("https://app.example/pellavan.mso/app/app.html"), "") });
                // Right after the navigation to the app the browser stays shown and the loading
                // button stays hidden.
                Assert.Equal("Loading...", button.Text);
                Assert.True(browser.Visible);

                // No page has loaded after three seconds.
                for (int i = 0; i < 60 && browser.Visible; i++)
                    Thread.Sleep(100);
                // The loop above waits at most 60 × 100 ms, about six seconds, and stops as soon
                // as the browser hides, so the pane's swap must happen inside that window.
                Assert.False(browser.Visible);
                Assert.True(button.Visible);
            }
        }
        [Fact]
        public void BrowserGrantsUrlActionsOnlyToTheApp()
        {
            using (var browser = new Browser())
            {
                // The site is created by reflection and cast to IInternetSecurityManager; the cast
                // throws if the site does not implement it.
                var site = (IInternetSecurityManager)typeof(Browser).GetMethod("CreateWebBrowserSiteBase", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browser, null);
                // Four bytes hold the single Int32 policy that ProcessUrlAction may write through
                // the pointer; the finally block frees them.
                IntPtr policy = Marshal.AllocHGlobal(4);
                try
                {
                    // URLPOLICY_DISALLOW until the site fills in its answer.
                    Marshal.WriteInt32(policy, 3);
                    // A URL outside the app returns INET_E_DEFAULT_ACTION and leaves the buffer at
                    // 3, so the policy is not decided by the site.
                    Assert.Equal(Result.INET_E_DEFAULT_ACTION, site.ProcessUrlAction("https://other.example/page.html", 0x1400, policy, 4, IntPtr.Zero, 0, 0, 0));
                    Assert.Equal(3, Marshal.ReadInt32(policy));
                    // The app's own URL returns S_OK and overwrites the buffer with 0.
                    Assert.Equal(Result.S_OK, site.ProcessUrlAction("https://app.example/pellavan.mso/app/app.html", 0x1400, policy, 4, IntPtr.Zero, 0, 0, 0));
                    Assert.Equal(0, Marshal.ReadInt32(policy));
                }
                finally
                {
                    Marshal.FreeHGlobal(policy);
                }
            }
        }

        [Fact]
        public void PageReadsAndWritesTheBoundAppointment()
        {
            // Three attendees; the next line makes the last one optional, so requiredAttendees
            // should list only the first two.
            AppointmentItem item = Outlook.Appointment("Sync", "Agenda", "anna@example.com", "bob@example.com", "carl@example.com");
            item.Recipients.Cast<Recipient>().Last().Type = (int)OlMeetingRecipientType.olOptional;
            using (var pane = new MainPaneWeb())
            {
                pane.Bind(new Office.Outlook.UI.AppContext(item));
                var office = (OfficeImpl)pane.Controls.OfType<Browser>().Single().ObjectForScripting;
                OfficeItem page = office.context.mailbox.item;
                var answers = new System.Collections.Generic.List<OfficeResult>();
                // The assertions follow the calls with no waiting, so every callback must run
                // before its async call returns, in call order.
                Action<OfficeResult> callback = answers.Add;

                page.subject.setAsync("Weekly sync", null, callback);
                page.body.setAsync("New agenda", null, callback);
                page.subject.getAsync(callback);
                page.body.getAsync("text", callback);
                page.requiredAttendees.getAsync(callback);
                office.context.roamingSettings.saveAsync(callback);

                // Two setAsync calls give null, the gets give the new subject and body, the
                // attendees come back joined by ";" without the optional one, and saveAsync gives
                // null.
                Assert.Equal(new[] { null, null, "Weekly sync", "New agenda", "anna@example.com;bob@example.com", null }, answers.Select(a => a.value));
                Assert.Equal("Weekly sync", item.Subject);
                Assert.Equal("New agenda", item.Body);
                Assert.Equal("1.0", office.context.mailbox.diagnostics.hostVersion);
                Assert.True(office.context.requirements.isSetSupported("Mailbox", "1.1"));
            }
        }

        [Fact]
        public void RoamingSettingsPersistThroughTheStorage()
        {
            // A fresh GUID subkey under HKCU keeps runs apart; the finally block removes it
            // without throwing if it was never created.
            string key = @"Software\Pellavan\MSO\Tests\" + Guid.NewGuid().ToString("N");
            // Each call builds a new RoamingSettings on the same key, so later instances see only
            // what earlier ones wrote to storage.
            Func<RoamingSettings> open = () =>
            {
                var settings = new RoamingSettings();
                // Kept off the add-in's own key.
                var storage = (IStorage)typeof(RoamingSettings).GetField("storage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);
                storage.SetKey(key);
                return settings;
            };
            try
            {
                RoamingSettings first = open();
                // A missing key reads as null, deleting it does not throw, and setting a null key
                // is ignored.
                Assert.Null(first.get("theme"));
                first.del("theme");
                first.set("theme", "dark");
                first.set("space", "42");
                first.set(null, "ignored");

                RoamingSettings second = open();
                Assert.Equal("dark", second.get("theme"));
                Assert.Equal("42", second.get("space"));
                Assert.Null(second.get(null));
                second.del("theme");
                // Setting a value to null removes it, as the third instance's read of "space"
                // shows.
                second.set("space", null);
                second.del(null);

                RoamingSettings third = open();
                Assert.Null(third.get("theme"));
                Assert.Null(third.get("space"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void HelpersReadPropertiesWrapHandlesAndLoadTheRibbonImages()
        {
            // A property the item exposes is read by name; an unexposed one throws
            // MissingMethodException instead of returning null.
            Assert.Equal("Sync", OutlookUtils.GetPropertyValue(Outlook.Appointment("Sync", ""), "Subject"));
            Assert.Throws<MissingMethodException>(() => OutlookUtils.GetPropertyValue(Outlook.Appointment("Sync", ""), "Location"));
            // The wrapper keeps the raw handle unchanged.
            Assert.Equal(new IntPtr(0x1234), OutlookUtils.ConvertToManaged(new IntPtr(0x1234)).Handle);
            Assert.Equal(new Size(32, 32), Resources.pellavan.Size);
            Assert.Equal(new Size(32, 32), Resources.join32.Size);
        }
    }
}
