using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace Pellavan.Integration.Office.Outlook.UI
{
    /// <summary>
    /// The appointment a task pane works on, as the Office API for the page reads and writes it.
    /// </summary>
    public class AppContext
    {
        private readonly AppointmentItem _Item;

        public AppContext(AppointmentItem item)
        {
            _Item = item;
        }

        public string GetSubject()
        {
            return _Item.Subject;
        }

        public void SetSubject(string text)
        {
            _Item.Subject = text;
        }

        public string GetBody()
        {
            return _Item.Body;
        }

        public void SetBody(string text)
        {
            _Item.Body = text;
        }

        /// <summary>
        /// Addresses of the required attendees, in the item's recipient order.
        /// </summary>
        public IEnumerable<string> Addresses
        {
            get
            {
                foreach (Recipient recipient in _Item.Recipients)
                {
                    if (recipient.Type == (int)OlMeetingRecipientType.olRequired)
                        yield return recipient.Address;
                }
            }
        }
    }
}
