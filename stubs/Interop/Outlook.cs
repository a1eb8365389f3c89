// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook) and for Outlook itself:
// the types and members the add-in calls, under their real names, holding what the stand-in host
// sets up. Not Outlook: no store, no mail, no UI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ApplicationEvents_11_QuitEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void InspectorEvents_10_CloseEventHandler();

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    public class Application : ApplicationEvents_11_Event
    {
        private readonly NameSpace _Session;
        private event ApplicationEvents_11_QuitEventHandler _Quit;

        public Application(string version, Recipient currentUser, params Account[] accounts)
        {
            Version = version;
            _Session = new NameSpace(currentUser, accounts);
        }

        public string Version { get; }
        public Inspectors Inspectors { get; } = new Inspectors();
        public Explorers Explorers { get; } = new Explorers();

        public NameSpace GetNamespace(string Type)
        {
            if (Type != "MAPI")
                throw new COMException("Unknown namespace " + Type);
            return _Session;
        }

        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit
        {
            add { _Quit += value; }
            remove { _Quit -= value; }
        }

        /// <summary>
        /// This only raises the Quit event. Outlook's Quit also closes its windows and exits.
        /// </summary>
        public void Quit()
        {
            _Quit?.Invoke();
        }
    }

    public class NameSpace
    {
        internal NameSpace(Recipient currentUser, Account[] accounts)
        {
            CurrentUser = currentUser;
            Accounts = new Accounts(accounts);
        }

        public Recipient CurrentUser { get; }
        public Accounts Accounts { get; }
    }

    public class Accounts : IEnumerable
    {
        private readonly Account[] _Accounts;

        internal Accounts(Account[] accounts)
        {
            _Accounts = accounts;
        }

        public IEnumerator GetEnumerator()
        {
            return _Accounts.GetEnumerator();
        }
    }

    public class Account
    {
        public Account(Recipient currentUser)
        {
            CurrentUser = currentUser;
        }

        public Recipient CurrentUser { get; }
    }

    public enum OlMeetingRecipientType
    {
        olOrganizer = 0,
        olRequired = 1,
        olOptional = 2,
        olResource = 3
    }

    public class Recipient
    {
        public Recipient(string Address)
        {
            this.Address = Address;
        }

        public string Address { get; }
        public int Type { get; set; } = (int)OlMeetingRecipientType.olRequired;
        public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();
    }

    public class Recipients : IEnumerable
    {
        private readonly List<Recipient> _Recipients = new List<Recipient>();

        /// <summary>
        /// The given name is kept as the Address without resolving it, whereas Outlook resolves the
        /// name against the address book.
        /// </summary>
        public Recipient Add(string Name)
        {
            var recipient = new Recipient(Name);
            _Recipients.Add(recipient);
            return recipient;
        }

        public IEnumerator GetEnumerator()
        {
            return _Recipients.GetEnumerator();
        }
    }

    /// <summary>
    /// Answers GetProperty from the values set on it, by schema name.
    /// </summary>
    public class PropertyAccessor
    {
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        public object GetProperty(string SchemaName)
        {
            object value;
            if (!_Values.TryGetValue(SchemaName, out value))
                throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
            return value;
        }

        public void SetProperty(string SchemaName, object Value)
        {
            _Values[SchemaName] = Value;
        }

        public string BinaryToString(object Value)
        {
            return BitConverter.ToString((byte[])Value).Replace("-", string.Empty);
        }
    }

    public class AppointmentItem
    {
        public string Subject { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
        public Recipients Recipients { get; } = new Recipients();
    }

    /// <summary>
    /// This stub is empty, unlike Outlook's Explorers collection, which has Count, Item and the
    /// NewExplorer event.
    /// </summary>
    public class Explorers
    {
    }

    public class Explorer
    {
    }

    public class Inspectors : IEnumerable
    {
        private readonly List<Inspector> _Inspectors = new List<Inspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        /// <summary>
        /// Opens an inspector on the item, as Outlook does when the user opens it.
        /// </summary>
        public Inspector Add(object Item)
        {
            var inspector = new Inspector(this, Item);
            _Inspectors.Add(inspector);
            NewInspector?.Invoke(inspector);
            return inspector;
        }

        internal void Remove(Inspector inspector)
        {
            _Inspectors.Remove(inspector);
        }

        public IEnumerator GetEnumerator()
        {
            return _Inspectors.ToArray().GetEnumerator();
        }
    }

    public enum OlInspectorClose
    {
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2
    }

    public class Inspector : InspectorEvents_10_Event
    {
        private readonly Inspectors _Owner;
        private event InspectorEvents_10_CloseEventHandler _Close;

        internal Inspector(Inspectors owner, object item)
        {
            _Owner = owner;
            CurrentItem = item;
        }

        public object CurrentItem { get; }

        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close
        {
            add { _Close += value; }
            remove { _Close -= value; }
        }

        /// <summary>
        /// SaveMode is ignored here, so nothing is saved or prompted for, unlike Outlook, which
        /// saves, discards or asks as the mode says.
        /// </summary>
        public void Close(OlInspectorClose SaveMode)
        {
            _Owner.Remove(this);
            _Close?.Invoke();
        }
    }

    public enum OlFormRegionMode
    {
        olFormRegionRead = 0,
        olFormRegionCompose = 1,
        olFormRegionPreview = 2
    }

    public enum OlFormRegionSize
    {
        olFormRegionTypeSeparate = 0,
        olFormRegionTypeAdjoining = 1
    }

    public enum OlFormRegionIcon
    {
        olFormRegionIconDefault = 1
    }

    public interface FormRegion
    {
    }

    public interface FormRegionStartup
    {
        object GetFormRegionStorage(string FormRegionName, object Item, int LCID, OlFormRegionMode FormRegionMode, OlFormRegionSize FormRegionSize);
        void BeforeFormRegionShow(FormRegion FormRegion);
        object GetFormRegionManifest(string FormRegionName, int LCID);
        object GetFormRegionIcon(string FormRegionName, int LCID, OlFormRegionIcon Icon);
    }
}
