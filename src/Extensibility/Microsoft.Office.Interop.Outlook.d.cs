/*
 * Declares the COM contracts shared with the host: the connect and disconnect mode enums, the
 * IDTExtensibility2 lifecycle callbacks, Office's custom task pane factory and consumer,
 * IOleWindow for reading a window handle, an aggregation entry point and a version enum. ComImport
 * interfaces are bound by GUID. Types marked TypeIdentifier are treated as equivalent to the
 * host's by GUID and name, so these identifiers must not change. Enum values travel as plain
 * integers and must match the host's numbering.
 */
namespace Extensibility {
	using System.Runtime.InteropServices;
	using System;
	[TypeIdentifierAttribute("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
	[GuidAttribute("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
	public enum ext_ConnectMode {
		ext_cm_AfterStartup = 0,
		ext_cm_Startup = 1,
		ext_cm_External = 2,
		ext_cm_CommandLine = 3,
		ext_cm_Solution = 4,
		ext_cm_UISetup = 5,
	}
}
namespace Extensibility {
	using System.Runtime.InteropServices;
	using System;
	[TypeIdentifierAttribute("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
	[GuidAttribute("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
	public enum ext_DisconnectMode {
		ext_dm_HostShutdown = 0,
		ext_dm_UserClosed = 1,
		ext_dm_UISetupComplete = 2,
		ext_dm_SolutionClosed = 3,
	}
}
namespace Extensibility {
	using System.Runtime.InteropServices;
	using System;
	[GuidAttribute("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
	[ComImport()]
	[TypeIdentifierAttribute()]
	public interface IDTExtensibility2 {
		/// <summary>
		/// Dispatch IDs let the host call these methods by number through IDispatch. Changing a
		/// DispId or the declaration order breaks calls, since the interface's method slots follow
		/// declaration order.
		/// </summary>
		[DispId(1)]
		void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object Application, [In] ext_ConnectMode ConnectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array custom);
		[DispId(2)]
		void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);
		[DispId(3)]
		void OnAddInsUpdate([In] ref Array custom);
		[DispId(4)]
		void OnStartupComplete([In] ref Array custom);
		[DispId(5)]
		void OnBeginShutdown([In] ref Array custom);
	}
}
namespace Pellavan.Integration {
	using System.Runtime.InteropServices;
	[GuidAttribute("C3BF6609-8D92-4DB8-A298-A57BC69B38DA")]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport()]
	internal interface IManagedAggregator {
		/// <summary>
		/// Both pointers are raw IntPtr values, so the runtime neither AddRefs nor releases them;
		/// reference counting on pInner is left to the caller.
		/// </summary>
		void CreateAggregatedInstance([MarshalAs(UnmanagedType.BStr)] string type, System.IntPtr pOuter, out System.IntPtr pInner);
	}
}
namespace Microsoft.Office.Core {
	using System.Runtime.InteropServices;
	[TypeIdentifierAttribute()]
	[GuidAttribute("000C033D-0000-0000-C000-000000000046")]
	[ComImport()]
	public interface ICTPFactory {
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CustomTaskPane CreateCTP([In, MarshalAs(UnmanagedType.BStr)] string CTPAxID, [In, MarshalAs(UnmanagedType.BStr)] string CTPTitle, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CTPParentWindow);
	}
}
namespace Microsoft.Office.Core {
	using System.Runtime.InteropServices;
	[TypeIdentifierAttribute()]
	[GuidAttribute("000C033E-0000-0000-C000-000000000046")]
	[ComImport()]
	public interface ICustomTaskPaneConsumer {
		[DispId(1)]
		void CTPFactoryAvailable([In, MarshalAs(UnmanagedType.Interface)] ICTPFactory CTPFactoryInst);
	}
}
namespace Pellavan.Integration.Office.Outlook {
	using System.Runtime.InteropServices;
	[ComImport()]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	[GuidAttribute("00000114-0000-0000-C000-000000000046")]
	public interface IOleWindow {
		void GetWindow(out System.IntPtr phwnd);
		void ContextSensitiveHelp([In] bool fEnterMode);
	}
}
namespace Pellavan.Integration.Office.Outlook {
	using System.Runtime.InteropServices;
	/// <summary>
	/// Values are not consecutive: 13 is skipped, so casting an arbitrary integer can yield an
	/// unnamed value.
	/// </summary>
	public enum OutlookVersion {
		OutlookUnk = 0,
		Outlook98 = 8,
		Outlook2K0 = 9,
		Outlook2K2 = 10,
		Outlook2K3 = 11,
		Outlook2K7 = 12,
		Outlook2KA = 14,
		Outlook2KD = 15,
		Outlook2KG = 16,
	}
}
