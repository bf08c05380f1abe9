/*
 * Defines the delegate for a new-explorer event, which receives the new Explorer as an input COM
 * interface pointer.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void ExplorersEvents_NewExplorerEventHandler([MarshalAs(UnmanagedType.Interface), In] Explorer Explorer);
}
