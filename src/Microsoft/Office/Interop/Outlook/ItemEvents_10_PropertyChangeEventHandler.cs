/*
 * Defines the delegate for an item's PropertyChange event, which receives the changed property's
 * name as an input BSTR string.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void ItemEvents_10_PropertyChangeEventHandler([MarshalAs(UnmanagedType.BStr), In] string Name);
}
