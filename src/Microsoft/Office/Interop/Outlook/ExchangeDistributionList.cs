namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// An Exchange distribution list, returned by AddressEntry.GetExchangeDistributionList.
    /// </summary>
    public interface ExchangeDistributionList
    {
        string PrimarySmtpAddress { get; }
    }
}
