/*
 * Declares the COM interfaces through which managed code drives a native modem component. Writing
 * "new ModemUtility()" or "new ModemAccessor()" creates the coclass named in each CoClass
 * attribute, and the call comes back typed as that interface. The runtime forwards every method
 * straight to the COM object, so none has a managed body. Strings cross as BSTRs and object
 * parameters cross as VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlvaLio
{
    /// <summary>
    /// ModemUtility reuses this GUID, so a created ModemUtility object casts to IModemUtility
    /// without a second QueryInterface target.
    /// </summary>
    [ComImport]
    [Guid("33D1700F-F200-4365-BFE2-2959C1E13F28")]
    [TypeLibType(4288)]
    public interface IModemUtility
    {
        /// <summary>
        /// Both the key and the plaintext go out as BSTRs, and the result comes back as a BSTR
        /// string rather than a byte array.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string EncryptAESMD5([In] [MarshalAs(UnmanagedType.BStr)] string key, [In] [MarshalAs(UnmanagedType.BStr)] string plaintext);

        /// <summary>
        /// The filename is passed by ref with In and Out, so the component may write a different
        /// string back into the caller's variable.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string LoadTemplate([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string filename);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SaveTemplate([In] [MarshalAs(UnmanagedType.BStr)] string data);

        /// <summary>
        /// The DispIds jump from 3 to 6, and calls bind by number, so existing numbers must not be
        /// renumbered to close the gap.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ResetPasswordAuthCheck([In] [MarshalAs(UnmanagedType.BStr)] string auth);

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetCommPortList();

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetSMSCarrierList();

        /// <summary>
        /// The raw argument is marshalled as a VARIANT, so a managed array reaches the component as
        /// a SAFEARRAY inside that VARIANT.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string EventLogToXML([In] [MarshalAs(UnmanagedType.Struct)] object raw);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string EthernetDiscover();
    }

    /// <summary>
    /// This interface is IUnknown-only, so calls bind by vtable slot, not by DispId, and member
    /// order must match the native layout.
    /// </summary>
    [ComImport]
    [Guid("AAB537CE-AB03-40C7-909D-F2044EE600D8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(528)]
    public interface IModemAsyncAccessorHidden
    {
        /// <summary>
        /// This is the only method on the interface, so it sits in the first slot after the three
        /// IUnknown methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void RequestComplete([In] [MarshalAs(UnmanagedType.BStr)] string type);
    }

    /// <summary>
    /// Coclass interface: "new ModemUtility()" creates a ModemUtilityClass.
    /// </summary>
    [ComImport]
    [Guid("33D1700F-F200-4365-BFE2-2959C1E13F28")]
    [CoClass(typeof(ModemUtilityClass))]
    public interface ModemUtility : IModemUtility
    {
    }

    /// <summary>
    /// The modem session: members are bound by GUID and DispId, as in IModemUtility.
    /// </summary>
    [ComImport]
    [Guid("1BCAFB08-CA91-48E9-ADE3-C3BDCF96DDA4")]
    [TypeLibType(4288)]
    public interface IModemAccessor
    {
        /// <summary>
        /// Only a getter is declared, so address cannot be assigned through this interface.
        /// </summary>
        [DispId(1)]
        string address { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(2)]
        string password { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// All four arguments cross as BSTRs, and nothing is returned.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InitUDP([In] [MarshalAs(UnmanagedType.BStr)] string type, [In] [MarshalAs(UnmanagedType.BStr)] string address, [In] [MarshalAs(UnmanagedType.BStr)] string user, [In] [MarshalAs(UnmanagedType.BStr)] string password);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string Post([In] [MarshalAs(UnmanagedType.BStr)] string type, [In] [MarshalAs(UnmanagedType.BStr)] string xml);

        /// <summary>
        /// Put sends its data as a VARIANT, while Post takes XML text and returns a string.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Put([In] [MarshalAs(UnmanagedType.BStr)] string type, [In] [MarshalAs(UnmanagedType.Struct)] object data);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Cancel();

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Shutdown();
    }

    /// <summary>
    /// Coclass interface: "new ModemAccessor()" creates a ModemAccessorClass.
    /// </summary>
    [ComImport]
    [Guid("1BCAFB08-CA91-48E9-ADE3-C3BDCF96DDA4")]
    [CoClass(typeof(ModemAccessorClass))]
    public interface ModemAccessor : IModemAccessor
    {
    }
}
