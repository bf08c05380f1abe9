namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// A main window. Its events come from ExplorerEvents_10_Event.
    /// </summary>
    public interface Explorer : ExplorerEvents_10_Event
    {
        /// <summary>
        /// The item of the inline reply in the reading pane, or null when none is open.
        /// </summary>
        object ActiveInlineResponse { get; }

        /// <summary>
        /// The Word document of the inline reply, reached late bound.
        /// </summary>
        object ActiveInlineResponseWordEditor { get; }
    }
}
