namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// An Exchange mailbox user, returned by AddressEntry.GetExchangeUser.
    /// </summary>
    public interface ExchangeUser
    {
        string PrimarySmtpAddress { get; }
    }
}
