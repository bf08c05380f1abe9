/*
 * Declares the COM interface for an Outlook address entry. It exposes the address and address type
 * as read-write BSTR properties, two methods that return the entry as an Exchange user or as an
 * Exchange distribution list, and a property accessor. Each member is bound to a fixed DispId and
 * implemented by the runtime, so every call goes straight to the underlying COM object.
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

    [Guid("0006304B-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface AddressEntry
    {
        /// <summary>
        /// Getter and setter share DispId 12291, and both marshal the value as a BSTR.
        /// </summary>
        [DispId(12291)]
        string Address { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12291)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12291)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(12290)]
        string Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12290)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12290)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// The result is marshalled back as a COM interface pointer, not as an IDispatch object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(64241)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ExchangeUser GetExchangeUser();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(64239)]
        ExchangeDistributionList GetExchangeDistributionList();

        /// <summary>
        /// Read-only, with no setter declared.
        /// </summary>
        [DispId(64253)]
        PropertyAccessor PropertyAccessor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(64253)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
