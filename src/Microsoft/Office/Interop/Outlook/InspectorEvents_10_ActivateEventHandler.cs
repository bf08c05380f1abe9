namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    /// <summary>
    /// Has no arguments, matching InspectorEvents_10.Activate. Keep the signature unchanged.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.InspectorEvents_10_ActivateEventHandler")]
    public delegate void InspectorEvents_10_ActivateEventHandler();
}
