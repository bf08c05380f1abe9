/*
 * Defines the parameterless delegate type used to subscribe to an explorer's Close event.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void ExplorerEvents_10_CloseEventHandler();
}
