using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using OutlookStandIn;
using Xunit;

// The add-in keeps its state in statics, as one add-in per Outlook process does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pellavan.Integration.Tests
{
    /// <summary>
    /// Outlook as the stand-in host sets it up for a test.
    /// </summary>
    static class Outlook
    {
        public const string User = "user@calvitor.example";
        public static readonly byte[] SectionUid = Enumerable.Range(0x10, 16).Select(b => (byte)b).ToArray();
        public const string SectionUidHex = "101112131415161718191A1B1C1D1E1F";

        public static Application Application()
        {
            return OutlookHost.CreateApplication("16.0.5000.1000", User, SectionUid);
        }

        /// <summary>
        /// Loads the add-in as Outlook does at startup, hands in the factory and loads the ribbon.
        /// </summary>
        public static OutlookHost Load(bool factory = true)
        {
            var host = new OutlookHost(Application());
            host.Connect();
            if (factory)
                host.HandInFactory();
            host.StartupComplete();
            host.Call("Ribbon_OnLoad", host.Ribbon);
            return host;
        }

        public static AppointmentItem Appointment(string subject, string body, params string[] attendees)
        {
            var item = new AppointmentItem { Subject = subject, Body = body };
            foreach (string attendee in attendees)
                item.Recipients.Add(attendee);
            return item;
        }
    }
}
