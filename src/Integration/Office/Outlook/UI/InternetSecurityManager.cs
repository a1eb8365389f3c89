/*
 * Declares the urlmon security manager and COM service provider interfaces, together with Result,
 * an HRESULT enum that every method of both interfaces returns directly. PreserveSig on each
 * method returns failures as codes instead of throwing them as exceptions, so callers must check
 * the Result themselves. The enum is uint-based, so codes with the high bit set, such as
 * 0x80004002, fit without sign problems. MarshalAs U4 keeps the return four bytes wide. Interface
 * members must stay in declaration order because the COM method slots follow it.
 */
using System;
using System.Runtime.InteropServices;

namespace Pellavan.Integration.Office.Outlook.UI
{
    /// <summary>
    /// S_OK and S_FALSE take the implicit values 0 and 1. Several names are aliases:
    /// INET_E_DEFAULT_ACTION equals INET_E_USE_DEFAULT_PROTOCOLHANDLER, and INET_E_REDIRECT_FAILED
    /// and INET_E_REDIRECTING are both 0x800c0014, so turning such a value back into a name may
    /// yield either one.
    /// </summary>
    public enum Result : uint
    {
        S_OK,
        S_FALSE,
        E_NOINTERFACE = 0x80004002,

        INET_E_AUTHENTICATION_REQUIRED = 0x800c0009,
        INET_E_BLOCKED_REDIRECT_XSECURITYID = 0x800c001b,

        INET_E_CANNOT_CONNECT = 0x800c0004,
        INET_E_CANNOT_INSTANTIATE_OBJECT = 0x800c0010,
        INET_E_CANNOT_LOAD_DATA = 0x800c000f,
        INET_E_CANNOT_LOCK_REQUEST = 0x800c0016,
        INET_E_CANNOT_REPLACE_SFP_FILE = 0x800c0300,
        INET_E_CODE_DOWNLOAD_DECLINED = 0x800c0100,

        INET_E_CODE_INSTALL_SUPPRESSED = 0x800c0400,
        INET_E_CODE_INSTALL_BLOCKED_BY_HASH_POLICY = 0x800c0500,

        INET_E_CONNECTION_TIMEOUT = 0x800c000b,
        INET_E_DATA_NOT_AVAILABLE = 0x800c0007,
        INET_E_DEFAULT_ACTION = INET_E_USE_DEFAULT_PROTOCOLHANDLER,
        INET_E_DOWNLOAD_BLOCKED_BY_INPRIVATE = 0x800c0501,

        INET_E_DOWNLOAD_FAILURE = 0x800c0008,

        /// <summary>
        /// ERROR_FIRST and ERROR_LAST bound the range 0x800c0002 to 0x800c0501; for example,
        /// 0x800c0300 falls inside it, while 0x80004002 does not.
        /// </summary>
        INET_E_ERROR_FIRST = INET_E_INVALID_URL,
        INET_E_ERROR_LAST = INET_E_DOWNLOAD_BLOCKED_BY_INPRIVATE,

        INET_E_INVALID_CERTIFICATE = 0x800c0019,
        INET_E_INVALID_REQUEST = 0x800c000c,
        INET_E_INVALID_URL = 0x800c0002,
        INET_E_NO_SESSION = 0x800c0003,
        INET_E_NO_VALID_MEDIA = 0x800c000a,
        INET_E_OBJECT_NOT_FOUND = 0x800c0006,

        INET_E_QUERYOPTION_UNKNOWN = 0x800c0013,
        INET_E_REDIRECT_FAILED = 0x800c0014,
        INET_E_REDIRECT_TO_DIR = 0x800c0015,
        INET_E_REDIRECTING = 0x800c0014,
        INET_E_RESERVED_1 = 0x800c001a,
        INET_E_RESOURCE_NOT_FOUND = 0x800c0005,
        INET_E_RESULT_DISPATCHED = 0x800c0200,
        INET_E_SECURITY_PROBLEM = 0x800c000e,

        INET_E_TERMINATED_BIND = 0x800c0018,

        INET_E_UNKNOWN_PROTOCOL = 0x800c000d,
        INET_E_USE_DEFAULT_PROTOCOLHANDLER = 0x800c0011,
        INET_E_USE_DEFAULT_SETTING = 0x800c0012,
        INET_E_USE_EXTEND_BINDING = 0x800c0017
    };

    /// <summary>
    /// Because it is declared in this namespace, this interface hides System.IServiceProvider for
    /// code in the same namespace, even with using System.
    /// </summary>
    [ComImport]
    [Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceProvider
    {
        /// <summary>
        /// The service pointer comes back as a raw IntPtr, so the runtime does not release it for
        /// the caller.
        /// </summary>
        [PreserveSig]
        Result QueryService(
            ref Guid guid,
            ref Guid riid,
            out IntPtr service);
    };

    [ComVisible(true)]
    [ComImport, Guid("79EAC9EE-BAF9-11CE-8C82-00AA004BA90B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInternetSecurityManager
    {
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result SetSecuritySite([In] IntPtr pSite);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result GetSecuritySite(out IntPtr pSite);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result MapUrlToZone(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
            out UInt32 pdwZone,
            [In] UInt32 dwFlags);

        /// <summary>
        /// pbSecurityId is a caller-supplied buffer; pcbSecurityId carries its size in and the
        /// number of bytes written out.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result GetSecurityId(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
            [Out] IntPtr pbSecurityId,
            [In, Out] ref UInt32 pcbSecurityId,
            [In] ref UInt32 dwReserved);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result ProcessUrlAction(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
            UInt32 dwAction,
            IntPtr pPolicy,
            UInt32 cbPolicy,
            IntPtr pContext,
            UInt32 cbContext,
            UInt32 dwFlags,
            UInt32 dwReserved);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result QueryCustomPolicy(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl,
            ref Guid guidKey,
            out IntPtr ppPolicy,
            out UInt32 pcbPolicy,
            IntPtr pContext,
            UInt32 cbContext,
            UInt32 dwReserved);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result SetZoneMapping(
            UInt32 dwZone,
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpszPattern,
            UInt32 dwFlags);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        Result GetZoneMappings(
            [In] UInt32 dwZone,
            out System.Runtime.InteropServices.ComTypes.IEnumString ppenumString,
            [In] UInt32 dwFlags);
    }
}
