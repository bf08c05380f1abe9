/*
 * Defines the parameterless delegate type for the event raised when an inspector window is
 * activated.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    public delegate void InspectorEvents_10_ActivateEventHandler();
}
