namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// A compose or item window. Its events come from InspectorEvents_10_Event.
    /// </summary>
    public interface Inspector : InspectorEvents_10_Event
    {
        /// <summary>
        /// The item shown in the window, typed as object; cast it to check for a mail.
        /// </summary>
        object CurrentItem { get; }

        bool IsWordMail();

        /// <summary>
        /// The Word document of the editor, reached late bound.
        /// </summary>
        object WordEditor { get; }
    }
}
