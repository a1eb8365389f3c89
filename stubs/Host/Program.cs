// Stand-in host program: does Outlook's part for one appointment and prints what the add-in answers.
// Usage: OutlookHost.exe SUBJECT BODY "required1;required2"
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public static class Program
    {
        private const string Version = "16.0.5000.1000";
        private const string User = "user@calvitor.example";
        private static readonly byte[] SectionUid = Guid.Parse("5b2a4e3c-7d1f-4a8e-9c6b-0f1e2d3c4b5a").ToByteArray();

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: OutlookHost.exe SUBJECT BODY [REQUIRED;ATTENDEES]");
                return 2;
            }
            var host = new OutlookHost(OutlookHost.CreateApplication(Version, User, SectionUid));
            host.Connect();
            host.HandInFactory();
            host.StartupComplete();

            string xml = (string)host.Call("GetCustomUI", "Microsoft.Outlook.Appointment");
            Console.WriteLine("GetCustomUI(Microsoft.Outlook.Appointment):");
            Console.WriteLine(xml);
            XElement customUI = XElement.Parse(xml);
            host.Call((string)customUI.Attribute("onLoad"), host.Ribbon);

            var item = new AppointmentItem { Subject = args[0], Body = args[1] };
            foreach (string address in (args.Length > 2 ? args[2] : "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                item.Recipients.Add(address.Trim());
            Inspector inspector = host.Application.Inspectors.Add(item);
            Console.WriteLine("Opened the appointment \"" + item.Subject + "\"");

            // Every get callback of each control is called once here, in document order, right
            // after the inspector opens. Office instead calls them when it draws a control, and
            // again after that control is invalidated.
            foreach (XElement control in customUI.Descendants().Where(e => ControlId(e) != null))
            {
                foreach (XAttribute callback in control.Attributes().Where(a => a.Name.LocalName.StartsWith("get")))
                    Console.WriteLine(ControlId(control) + " " + callback.Name.LocalName + " = " + Answer(host, callback.Value, ControlId(control), inspector));
            }

            Console.WriteLine("Pressing ButtonPellavanCTP");
            Console.WriteLine("ButtonPellavanCTP onAction = " + Answer(host, OnAction(customUI, "ButtonPellavanCTP"), "ButtonPellavanCTP", inspector, true));
            Console.WriteLine("ButtonPellavanCTP getPressed = " + Answer(host, "ButtonPellavanCTP_GetPressed", "ButtonPellavanCTP", inspector));
            // Pumps window messages for about five seconds (100 rounds of 50 ms) so the pane's
            // window can appear, a loop Office runs on its own.
            for (int i = 0; i < 100; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }

            Console.WriteLine("Pressing ButtonPellavanJoin");
            Console.WriteLine("ButtonPellavanJoin onAction = " + Answer(host, OnAction(customUI, "ButtonPellavanJoin"), "ButtonPellavanJoin", inspector));

            inspector.Close(OlInspectorClose.olDiscard);
            Console.WriteLine("Closed the appointment; tracked: " + Answer(host, "GroupPellavan_GetVisible", "GroupPellavan", inspector));
            host.Disconnect();
            Console.WriteLine("Disconnected");
            return 0;
        }

        private static string ControlId(XElement element)
        {
            string id = (string)element.Attribute("id") ?? (string)element.Attribute("idQ");
            return id?.Substring(id.IndexOf(':') + 1);
        }

        private static string OnAction(XElement customUI, string id)
        {
            return (string)customUI.Descendants().First(e => ControlId(e) == id).Attribute("onAction");
        }

        /// <summary>
        /// What a callback returns, or the exception it throws, which Office would only log.
        /// </summary>
        private static string Answer(OutlookHost host, string callback, string id, object context, params object[] more)
        {
            try
            {
                return Convert.ToString(host.Callback(callback, id, context, more));
            }
            catch (System.Exception e)
            {
                return e.GetType().Name + ": " + e.Message;
            }
        }
    }
}
