/*
 * Drives the loaded add-in through the host's ribbon callbacks, passing each callback's name, a
 * control id and the window it applies to. Each test loads a fresh host with Outlook.Load, opens
 * inspectors on appointments or other items, and checks visibility, labels, toggle state, the task
 * panes created and the join link that gets launched. Because the add-in keeps its state in
 * statics, these tests depend on the assembly-wide setting that stops them from running in
 * parallel.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Pellavan.Integration.Office.Outlook.UI;
using OutlookStandIn;
using Xunit;

namespace Pellavan.Integration.Tests
{
    public class RibbonTests
    {
        private const string Body = "Agenda\nJoin: https://meet.calvitor.example/r/42 from anywhere";

        [Fact]
        public void GroupShowsOnlyOnTrackedAppointmentInspectors()
        {
            var host = Outlook.Load();
            Inspector appointment = host.Application.Inspectors.Add(Outlook.Appointment("Sync", Body));
            // An inspector on a plain string, not an appointment, checks that the group depends on
            // the item type.
            Inspector note = host.Application.Inspectors.Add("a note");

            Assert.Equal(true, host.Callback("GroupPellavan_GetVisible", "GroupPellavan", appointment));
            Assert.Equal(false, host.Callback("GroupPellavan_GetVisible", "GroupPellavan", note));
            Assert.Equal(false, host.Callback("GroupPellavan_GetVisible", "GroupPellavan", new Explorer()));
            Assert.Equal("Calvitor.io", host.Callback("GroupPellavan_GetLabel", "GroupPellavan", appointment));
            // The web group stays hidden even on an appointment inspector.
            Assert.Equal(false, host.Callback("GroupPellavanWeb_GetVisible", "GroupPellavanWeb", appointment));

            appointment.Close(OlInspectorClose.olDiscard);
            // Once the inspector is closed it is no longer tracked, and the group hides for it
            // even though the item is still an appointment.
            Assert.Equal(false, host.Callback("GroupPellavan_GetVisible", "GroupPellavan", appointment));
        }

        [Fact]
        public void ToggleShowsAndHidesOnePaneBoundToTheAppointment()
        {
            var host = Outlook.Load();
            Inspector inspector = host.Application.Inspectors.Add(Outlook.Appointment("Sync", Body));
            // Builds the callback name from the "ButtonPellavanCTP_" prefix, all for the same
            // button and inspector.
            Func<string, object> get = callback => host.Callback("ButtonPellavanCTP_" + callback, "ButtonPellavanCTP", inspector);

            Assert.Equal("Calvitor Spaces", get("GetLabel"));
            Assert.Equal("Show Calvitor spaces panel", get("GetDescription"));
            Assert.Equal("Show Calvitor spaces", get("GetScreentip"));
            Assert.Equal("Show Calvitor spaces panel", get("GetSupertip"));
            Assert.Equal(true, get("GetVisible"));
            Assert.Equal(true, get("GetEnabled"));
            Assert.Equal(false, get("GetPressed"));

            // The last argument is the pressed state the toggle button reports.
            host.Callback("ButtonPellavanCTP_OnAction", "ButtonPellavanCTP", inspector, true);
            Assert.Equal(true, get("GetPressed"));
            // Pressing creates exactly one pane, whose content is bound to this appointment.
            var pane = Assert.Single(host.Panes);
            Assert.Equal("Sync", ((MainPaneWeb)pane.ContentControl)._Context.GetSubject());

            host.Callback("ButtonPellavanCTP_OnAction", "ButtonPellavanCTP", inspector, false);
            Assert.Equal(false, get("GetPressed"));
            host.Callback("ButtonPellavanCTP_OnAction", "ButtonPellavanCTP", inspector, true);
            // Pressing again reuses the existing pane instead of adding a second one.
            Assert.Same(pane, Assert.Single(host.Panes));

            // Closed by its own close button: the toggle is read again.
            host.Ribbon.Invalidated.Clear();
            // Hiding the pane directly must invalidate the button so Outlook calls GetPressed
            // again, which now returns false.
            pane.Visible = false;
            Assert.Contains("ButtonPellavanCTP", host.Ribbon.Invalidated);
            Assert.Equal(false, get("GetPressed"));
            inspector.Close(OlInspectorClose.olDiscard);
        }

        [Fact]
        public void ToggleDoesNothingBeforeTheFactoryOrOutsideAnAppointment()
        {
            // Without the factory, pressing the toggle creates nothing and GetPressed stays false.
            var host = Outlook.Load(factory: false);
            Inspector inspector = host.Application.Inspectors.Add(Outlook.Appointment("Sync", Body));
            host.Callback("ButtonPellavanCTP_OnAction", "ButtonPellavanCTP", inspector, true);
            Assert.Equal(false, host.Callback("ButtonPellavanCTP_GetPressed", "ButtonPellavanCTP", inspector));

            var explorer = new Explorer();
            // An explorer is not an appointment inspector, so the button is hidden and unpressed;
            // the Empty check covers both attempts.
            host.Callback("ButtonPellavanCTP_OnAction", "ButtonPellavanCTP", explorer, true);
            Assert.Equal(false, host.Callback("ButtonPellavanCTP_GetVisible", "ButtonPellavanCTP", explorer));
            Assert.Equal(false, host.Callback("ButtonPellavanCTP_GetPressed", "ButtonPellavanCTP", explorer));
            Assert.Empty(host.Panes);
        }

        [Fact]
        public void JoinOpensTheAppointmentsHttpsLink()
        {
            var host = Outlook.Load();
            Inspector meeting = host.Application.Inspectors.Add(Outlook.Appointment("Sync", Body));
            // Only an http link here, so Join should stay hidden for this appointment.
            Inspector plain = host.Application.Inspectors.Add(Outlook.Appointment("Lunch", "See http://menu.example first"));
            Assert.Equal(true, host.Callback("ButtonPellavanJoin_GetVisible", "ButtonPellavanJoin", meeting));
            Assert.Equal(false, host.Callback("ButtonPellavanJoin_GetVisible", "ButtonPellavanJoin", plain));
            Assert.Equal("Join", host.Callback("ButtonPellavanJoin_GetLabel", "ButtonPellavanJoin", meeting));

            // The system's default handler here is xdg-open; this one writes down what it opens.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string handler = Path.Combine(dir, "xdg-open"), opened = Path.Combine(dir, "opened");
            // The script writes to a .tmp file and then renames it, so the polling below never
            // reads a half-written file.
            File.WriteAllText(handler, "#!/bin/sh\necho \"$1\" > \"" + opened + ".tmp\" && mv \"" + opened + ".tmp\" \"" + opened + "\"\n");
            Process.Start("chmod", "+x " + handler).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the directory first on PATH makes the launch find this handler; the finally
            // block restores the old PATH.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                host.Callback("ButtonPellavanJoin_OnAction", "ButtonPellavanJoin", meeting);
                // Waits at most 100 × 100 ms, about ten seconds, for the handler to run.
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    Thread.Sleep(100);
                // Trim drops the newline that echo adds.
                Assert.Equal("https://meet.calvitor.example/r/42", File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
