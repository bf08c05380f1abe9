/*
 * Declares the dispatch-only sink interface that Outlook calls on an explorer window when it
 * closes, when its selection changes, and when an inline response opens or closes. Because the
 * interface is IDispatch-based, callbacks are matched by DispId, not by method order.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport()]
    [Guid("0006300F-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ExplorerEvents_10
    {
        [DispId(61448)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Close();
        /// <summary>
        /// Unlike Close and SelectionChange, this method and InlineResponseClose carry PreserveSig,
        /// and the item arrives as an IDispatch object.
        /// </summary>
        [DispId(0x00FC92)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType=MethodCodeType.Runtime)]
        void InlineResponse([MarshalAs(UnmanagedType.IDispatch)] object Item);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x00FC96)]
        void InlineResponseClose();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(61447)]
        void SelectionChange();
    }
}
