// Stand-in for Outlook as the program that loads the add-in: it creates the add-in by ProgId, as
// the shim's registration maps it, calls the add-in's interfaces by name, as Outlook calls them
// through IDispatch, and plays the ribbon and the task-pane factory that Office hands in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public class OutlookHost
    {
        public const string AddInAssembly = "Pellavan.Integration";
        public const string PR_EMSMDB_SECTION_UID = "http://schemas.microsoft.com/mapi/proptag/0x3D150102";
        private const string ProgIdGeneric = "Pellavan.MSO.";
        private const int ConnectStartup = 1;
        private const int DisconnectHostShutdown = 0;

        /// <summary>
        /// The shim registers its ProgIds for the process's bitness only.
        /// </summary>
        public static readonly string ProgIdShim = IntPtr.Size == 8 ? "Pellavan.MSO64." : "Pellavan.MSO32.";

        public OutlookHost(Application application)
        {
            Application = application;
            AddInObject = CreateObject(ProgIdShim + "Addin");
        }

        public Application Application { get; }
        public COMAddIn AddIn { get; } = new COMAddIn();
        public object AddInObject { get; }
        public Ribbon Ribbon { get; } = new Ribbon();
        public List<CustomTaskPane> Panes { get; } = new List<CustomTaskPane>();

        /// <summary>
        /// Makes the Outlook session of one user whose account holds the given section UID.
        /// </summary>
        public static Application CreateApplication(string version, string address, byte[] sectionUid)
        {
            var accountUser = new Recipient(address);
            accountUser.PropertyAccessor.SetProperty(PR_EMSMDB_SECTION_UID, sectionUid);
            return new Application(version, new Recipient(address), new Account(accountUser));
        }

        /// <summary>
        /// Creates the class registered under the ProgId, or fails as COM does for a ProgId that is
        /// not registered.
        /// </summary>
        public object CreateObject(string progId)
        {
            Type type = null;
            if (progId.StartsWith(ProgIdShim))
            {
                string managed = ProgIdGeneric + progId.Substring(ProgIdShim.Length);
                type = Assembly.Load(AddInAssembly).GetTypes()
                    .FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == managed);
            }
            if (type == null)
                throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));
            return Activator.CreateInstance(type);
        }

        public void Connect()
        {
            Array custom = new object[0];
            Call("OnConnection", Application, ConnectStartup, AddIn, custom);
        }

        public void HandInFactory()
        {
            Type factoryType = AddInObject.GetType().GetMethod("CTPFactoryAvailable").GetParameters()[0].ParameterType;
            Call("CTPFactoryAvailable", new CTPFactory(factoryType, this).GetTransparentProxy());
        }

        public void StartupComplete()
        {
            Array custom = new object[0];
            Call("OnStartupComplete", custom);
        }

        public void Disconnect()
        {
            Array custom = new object[0];
            Call("OnBeginShutdown", custom);
            Call("OnDisconnection", DisconnectHostShutdown, custom);
        }

        /// <summary>
        /// Calls a ribbon callback by the name the ribbon XML gives, with a control in the window.
        /// </summary>
        public object Callback(string name, string controlId, object context, params object[] more)
        {
            return Call(name, new object[] { new RibbonControl(controlId, context) }.Concat(more).ToArray());
        }

        /// <summary>
        /// Calls a member of the add-in by name; a number stands for an enum argument, as it does
        /// through IDispatch.
        /// </summary>
        public object Call(string name, params object[] args)
        {
            MethodInfo method = AddInObject.GetType().GetMethod(name);
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (type.IsByRef)
                    type = type.GetElementType();
                if (type.IsEnum && args[i] is int)
                    args[i] = Enum.ToObject(type, args[i]);
            }
            try
            {
                return method.Invoke(AddInObject, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The task-pane factory: creates the pane's control by the ProgId it is asked for.
        /// </summary>
        private class CTPFactory : RealProxy
        {
            private readonly OutlookHost _Host;

            public CTPFactory(Type factoryType, OutlookHost host)
                : base(factoryType)
            {
                _Host = host;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != "CreateCTP")
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                try
                {
                    var pane = new CustomTaskPane(_Host.CreateObject((string)call.Args[0]), (string)call.Args[1]);
                    _Host.Panes.Add(pane);
                    Console.WriteLine("CreateCTP(" + call.Args[0] + ", " + call.Args[1] + ")");
                    return new ReturnMessage(pane, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }
        }
    }

    /// <summary>
    /// The ribbon Office hands to Ribbon_OnLoad; it records what the add-in asks to refresh.
    /// </summary>
    public class Ribbon : IRibbonUI
    {
        public List<string> Invalidated { get; } = new List<string>();

        public void Invalidate()
        {
            Invalidated.Add("*");
            Console.WriteLine("Ribbon: Invalidate()");
        }

        public void InvalidateControl(string ControlID)
        {
            Invalidated.Add(ControlID);
            Console.WriteLine("Ribbon: InvalidateControl(" + ControlID + ")");
        }
    }

    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, object context)
        {
            Id = id;
            Context = context;
        }

        public string Id { get; }
        public object Context { get; }
    }
}
