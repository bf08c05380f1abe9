/*
 * Defines the delegate for a new-inspector event, which receives the new Inspector as an input COM
 * interface pointer rather than as IDispatch.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void InspectorsEvents_NewInspectorEventHandler([MarshalAs(UnmanagedType.Interface), In] Inspector Inspector);
}
