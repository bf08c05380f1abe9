/*
 * Exposes the inspector sink's Activate and Close callbacks as .NET events. The ComEventInterface
 * attribute links this interface to InspectorEvents_10.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComEventInterface(typeof(InspectorEvents_10), typeof(InspectorEvents_10))]
    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_ActivateEventHandler Activate;
        event InspectorEvents_10_CloseEventHandler Close;
    }
}
