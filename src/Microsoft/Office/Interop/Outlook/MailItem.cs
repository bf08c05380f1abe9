namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// A mail. PropertyChange comes from ItemEvents_10_Event.
    /// </summary>
    public interface MailItem : ItemEvents_10_Event
    {
        Recipients Recipients { get; }

        /// <summary>
        /// True once the mail has been sent.
        /// </summary>
        bool Sent { get; }
    }
}
