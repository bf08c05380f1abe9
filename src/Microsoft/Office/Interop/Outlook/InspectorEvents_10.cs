/*
 * Declares the dispatch-only sink interface that Outlook calls when an inspector window is
 * activated or closed. Its callbacks are matched by DispId.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [Guid("0006302A-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface InspectorEvents_10
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x00F001)]
        void Activate();
        /// <summary>
        /// Uses the same DispId, 61448, as Close on the explorer sink.
        /// </summary>
        [DispId(61448)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Close();
    }
}
