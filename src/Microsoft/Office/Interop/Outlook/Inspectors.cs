namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The open compose and item windows. NewInspector fires for each window Outlook opens.
    /// </summary>
    public interface Inspectors
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }
}
