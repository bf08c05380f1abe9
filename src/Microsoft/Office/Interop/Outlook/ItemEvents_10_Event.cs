/*
 * Exposes the item sink's PropertyChange callback as a .NET event, linked to ItemEvents_10 by the
 * ComEventInterface attribute.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComEventInterface(typeof(ItemEvents_10), typeof(ItemEvents_10))]
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
    }
}
