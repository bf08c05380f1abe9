/*
 * Defines the parameterless delegate type for the event raised when an explorer's selection
 * changes.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
}
