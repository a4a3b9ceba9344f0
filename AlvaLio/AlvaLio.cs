/*
 * Declares the .NET view of a native COM modem component, so managed code can create its objects
 * and call into them. The two creatable coclasses have only extern members, and the runtime sends
 * each call to the native object by the member's DispId. ModemUtilityClass takes BSTR strings or a
 * VARIANT and returns strings or a flag. ModemAccessorClass is set up with InitUDP, then sends
 * requests with Post and Put. _IModemAsyncAccessorEvents is a dispatch-only interface that a
 * managed sink implements so it can be called back.
 */
namespace AlvaLio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM-imported coclass: the runtime creates the native object and routes every member to it,
    /// so bodies stay extern. ClassInterfaceType.None means no class interface is generated; calls
    /// go through IModemUtility.
    /// </summary>
    [ComImport, Guid("4A516487-6D3B-4F6B-A9FF-9F9CCF6C0863"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ModemUtilityClass : IModemUtility, ModemUtility
    {
        /// <summary>
        /// Late-bound calls find members by DispId, not by their place in the class, so these
        /// numbers must keep matching the native type library.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string EncryptAESMD5([In, MarshalAs(UnmanagedType.BStr)] string key, [In, MarshalAs(UnmanagedType.BStr)] string plaintext);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string EthernetDiscover();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string EventLogToXML([In, MarshalAs(UnmanagedType.Struct)] object raw);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCommPortList();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSMSCarrierList();
        /// <summary>
        /// The [In, Out] ref lets the native side replace filename, so after the call the caller's
        /// variable may hold a different string.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string LoadTemplate([In, Out, MarshalAs(UnmanagedType.BStr)] ref string filename);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ResetPasswordAuthCheck([In, MarshalAs(UnmanagedType.BStr)] string auth);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SaveTemplate([In, MarshalAs(UnmanagedType.BStr)] string data);
    }

    /// <summary>
    /// An IDispatch-only interface whose members are called late-bound by DispId, so only the
    /// DispId and signature matter to the native caller.
    /// </summary>
    [ComImport, Guid("DA5FD3A3-49DA-41FA-ACF7-123419E573D0"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IModemAsyncAccessorEvents
    {
        /// <summary>
        /// The native side calls this on the sink, with a string that names the kind of request
        /// that finished.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void RequestComplete([In, MarshalAs(UnmanagedType.BStr)] string type);
    }

    /// <summary>
    /// COM-imported coclass of the modem session; calls go through IModemAccessor.
    /// </summary>
    [ComImport, Guid("4A39E911-8C56-4148-A30F-1B5CCCA96F87"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ModemAccessorClass : IModemAccessor, ModemAccessor
    {
        /// <summary>
        /// Read-only from managed code: the value can only be set on the native side, and InitUDP
        /// is the only shown method that takes an address.
        /// </summary>
        [DispId(1)]
        public virtual extern string address { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        public virtual extern string password { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InitUDP([In, MarshalAs(UnmanagedType.BStr)] string type, [In, MarshalAs(UnmanagedType.BStr)] string address, [In, MarshalAs(UnmanagedType.BStr)] string user, [In, MarshalAs(UnmanagedType.BStr)] string password);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Post([In, MarshalAs(UnmanagedType.BStr)] string type, [In, MarshalAs(UnmanagedType.BStr)] string xml);
        /// <summary>
        /// The data argument is marshaled as a VARIANT, so any COM-compatible object can be passed
        /// and its conversion is left to the native code.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Put([In, MarshalAs(UnmanagedType.BStr)] string type, [In, MarshalAs(UnmanagedType.Struct)] object data);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Shutdown();
    }
}
