/*
 * Defines the COM-visible object graph that page scripts walk from context through mailbox to
 * item, whose subject, body and required-attendee objects relay to the host pane's AppContext.
 * Each accessor calls the context synchronously, then invokes the script's callback through
 * dynamic binding with an OfficeResult. Diagnostics report a fixed host version, and requirement
 * checks approve every request.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Pellavan.Integration.Office.Outlook.UI
{
    [ComVisible(true)]
    public class OfficeImpl
    {
        private OfficeContext _Context;

        public OfficeContext context
        {
            get { return _Context; }
            set { _Context = value; }
        }
    }

    [ComVisible(true)]
    public class OfficeContext
    {
        public OfficeMailbox mailbox { get; set; }
        public OfficeRequirements requirements { get; set; }
        public RoamingSettings roamingSettings { get; set; }
    }

    [ComVisible(true)]
    public class OfficeMailbox
    {
        public OfficeItem item { get; set; }
        public OfficeDiagnostics diagnostics { get; set; }
    }

    [ComVisible(true)]
    public class OfficeItem
    {
        public OfficeItemSubject subject { get; set; }
        public OfficeItemBody body { get; set; }
        public OfficeItemAttendees requiredAttendees { get; set; }
    }

    /// <summary>
    /// Passed to script callbacks: get calls fill value, set calls leave it null, and nothing here
    /// sets error.
    /// </summary>
    [ComVisible(true)]
    public class OfficeResult
    {
        public string error { get; set; }
        public string value { get; set; }
    }

    #region Item subject
    [ComVisible(true)]
    public class OfficeItemSubject
    {
        internal MainPaneWeb host;

        /// <summary>
        /// Despite the name, the callback runs before this method returns, with the subject read at
        /// that moment.
        /// </summary>
        public void getAsync(object cb)
        {
            ((dynamic)cb)(new OfficeResult { value = host._Context.GetSubject() });
        }

        public void setAsync(string text, object opt, object cb)
        {
            host._Context.SetSubject(text);
            ((dynamic)cb)(new OfficeResult());
        }
    }
    #endregion
    
    #region Item body
    [ComVisible(true)]
    public class OfficeItemBody
    {
        internal MainPaneWeb host;

        /// <summary>
        /// The type argument is not read; the text comes from GetBody whatever format is requested.
        /// </summary>
        public void getAsync(string type, object cb)
        {
            ((dynamic)cb)(new OfficeResult { value = host._Context.GetBody() });
        }

        public void setAsync(string text, object opt, object cb)
        {
            host._Context.SetBody(text);
            ((dynamic)cb)(new OfficeResult());
        }
    }
    #endregion

    #region Item Attendees (required)
    [ComVisible(true)]
    public class OfficeItemAttendees
    {
        internal MainPaneWeb host;

        /// <summary>
        /// A separator goes in only once the builder holds text, so a and b give a;b and an empty
        /// list gives an empty string.
        /// </summary>
        public void getAsync(object cb)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string addr in host._Context.Addresses)
            {
                if (sb.Length != 0)
                {
                    sb.Append(";");
                }
                sb.Append(addr);
            }

            ((dynamic)cb)(new OfficeResult { value = sb.ToString() });
        }
    }
    #endregion

    #region Diagnostics
    [ComVisible(true)]
    public class OfficeDiagnostics
    {
        public string hostVersion { get; set; }
    }
    #endregion

    #region Requirements
    [ComVisible(true)]
    public class OfficeRequirements
    {
        /// <summary>
        /// Returns true for any api and version.
        /// </summary>
        public bool isSetSupported(string api, string version)
        {
            return true;
        }
    }
    #endregion
}
