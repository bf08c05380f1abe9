namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The members the add-in reads from Outlook's application object.
    /// </summary>
    public interface Application
    {
        Inspectors Inspectors { get; }

        Explorers Explorers { get; }

        /// <summary>
        /// The main window open at this moment, or null when Outlook shows none.
        /// </summary>
        Explorer ActiveExplorer();
    }
}
