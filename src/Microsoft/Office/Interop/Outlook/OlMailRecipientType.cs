namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Values of Recipient.Type on a mail.
    /// </summary>
    public enum OlMailRecipientType
    {
        olOriginator = 0,
        olTo = 1,
        olCC = 2,
        olBCC = 3
    }
}
