namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The open main windows. NewExplorer fires for each main window Outlook opens.
    /// </summary>
    public interface Explorers
    {
        event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }
}
