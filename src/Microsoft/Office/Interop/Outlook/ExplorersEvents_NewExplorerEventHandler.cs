namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.VisualBasic;
    using stdole;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    /// <summary>
    /// Receives the newly created explorer as an interface pointer. The signature must match
    /// Explorers.NewExplorer.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorersEvents_NewExplorerEventHandler")]
    public delegate void ExplorersEvents_NewExplorerEventHandler([MarshalAs(UnmanagedType.Interface), In] Explorer Explorer);
}
