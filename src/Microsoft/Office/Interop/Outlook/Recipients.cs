/*
 * Declares the COM collection of recipients. It can be enumerated, reports a Count, and has a
 * default indexer whose argument is marshalled as a VARIANT.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.Office.Core;
    using Microsoft.VisualBasic;
    using Microsoft.Win32;
    using stdole;
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport()]
    [Guid("0006303B-0000-0000-C000-000000000046")]
    public interface Recipients : IEnumerable
    {
        [DispId(80)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(80)] get; }

        /// <summary>
        /// DispId 0 makes this indexer the collection's default member, and its index argument is
        /// wrapped in a VARIANT before the call.
        /// </summary>
        [DispId(0)]
        Recipient this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
