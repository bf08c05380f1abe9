/*
 * Declares the dispatch-only sink interface through which an Outlook item reports a property
 * change, passing the property's name as a BSTR.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [Guid("0006302B-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ItemEvents_10
    {
        /// <summary>
        /// Outlook finds this callback by DispId 61449 when it invokes the sink.
        /// </summary>
        [DispId(61449)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PropertyChange([MarshalAs(UnmanagedType.BStr), In] string Name);
    }
}
