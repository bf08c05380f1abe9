/*
 * Declares the COM interface for a message recipient. It exposes a read-only address, the linked
 * address entry, whether the recipient is resolved, a numeric type, and a Resolve method. Each
 * member is bound to a fixed DispId and implemented by the runtime.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.Office.Core;
    using Microsoft.VisualBasic;
    using Microsoft.Win32;
    using stdole;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [Guid("00063045-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Recipient
    {
        /// <summary>
        /// Read-only here, unlike the settable Address on AddressEntry, although both use DispId
        /// 12291.
        /// </summary>
        [DispId(12291)]
        string Address { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12291)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The getter and the setter both pass the entry as a COM interface pointer.
        /// </summary>
        [DispId(121)]
        AddressEntry AddressEntry { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(121)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(121)] set; }

        /// <summary>
        /// Read-only, with no setter declared.
        /// </summary>
        [DispId(100)]
        bool Resolved { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(100)] get; }

        /// <summary>
        /// A settable integer whose getter and setter share DispId 0x000C15.
        /// </summary>
        [DispId(0x000C15)]
        int Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x000C15)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x000C15)] set; }

        /// <summary>
        /// The outcome comes back from the COM call as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x000071)]
        bool Resolve();
    }
}
