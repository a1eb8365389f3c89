/*
 * Wraps the Outlook Application for the add-in's lifetime. Create records the major version, and
 * construction hooks the inspector collection and the Quit event. Each inspector, whether already
 * open or opened later, gets an OutlookInspector through the virtual two-argument handler. Quit
 * runs Shut, which calls the ShutJobs hook and drops the COM references.
 */
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Pellavan.Integration.Office.Outlook.Utils;

namespace Pellavan.Integration.Office.Outlook
{
    public partial class OutlookApplication : OutlookBase
    {
        /// <summary>
        /// Because this is static, all instances share the version, and the last Create call sets
        /// it.
        /// </summary>
        static int _Version = 0;
        internal Microsoft.Office.Interop.Outlook.Application _Application = null;
        protected Explorers _Explorers = null;
        protected Inspectors _Inspectors = null;

        protected OutlookApplication(Microsoft.Office.Interop.Outlook.Application application)
        {
            _Application = application;
            Init();
        }

        internal static OutlookApplication Create(Microsoft.Office.Interop.Outlook.Application application)
        {
            string version = application.Version;
            // Example: "16.0.5000" splits into at most two parts, keeping "16". An unparsable
            // result leaves _Version at 0, because TryParse writes zero on failure.
            version = version.Split(".".ToCharArray(), 2)[0];
            int.TryParse(version, out _Version);

            return new OutlookApplicationVer(application);
        }

        /// <summary>
        /// Tracks every inspector from now on, and those already open, and shuts down when Outlook
        /// quits.
        /// </summary>
        private void Init()
        {
            _Explorers = _Application.Explorers;
            _Inspectors = _Application.Inspectors;
            // The handler is subscribed before walking the open inspectors, which are passed with
            // find set to true.
            _Inspectors.NewInspector += Inspectors_NewInspector;
            foreach (Inspector inspector in _Inspectors)
                Inspectors_NewInspector(inspector, true);
            ((ApplicationEvents_11_Event)_Application).Quit += Application_Quit;
            InitJobs();
        }

        public virtual OutlookVersion Version { get { return (OutlookVersion)_Version; } }

        protected virtual void Shut()
        {
            ShutJobs();
            _Explorers = null;
            _Inspectors = null;
            _Application = null;
        }

        protected virtual void InitJobs()
        {
        }

        protected virtual void ShutJobs()
        {
        }

        protected virtual void Application_Quit()
        {
            Shut();
        }

        internal void Inspectors_NewInspector(Inspector inspector)
        {
            if (inspector == null)
                return;
            Inspectors_NewInspector(inspector, false);
        }


        /// <summary>
        /// This is virtual so subclasses can act on find; the base ignores it and does not keep the
        /// new wrapper.
        /// </summary>
        protected virtual void Inspectors_NewInspector(Inspector inspector, bool find)
        {
            new OutlookInspector(this, inspector);
        }
    }

    /// <summary>
    /// The application wrapper that Create returns; its Version is the parsed major version.
    /// </summary>
    internal class OutlookApplicationVer : OutlookApplication
    {
        internal OutlookApplicationVer(Microsoft.Office.Interop.Outlook.Application application)
            : base(application)
        { }
    }
}
