namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    /// <summary>
    /// Takes no arguments, matching ExplorerEvents_10.Close. The delegate signature must stay equal
    /// to the source method.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorerEvents_10_CloseEventHandler")]
    public delegate void ExplorerEvents_10_CloseEventHandler();
}
