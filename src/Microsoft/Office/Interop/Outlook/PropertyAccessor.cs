namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Reads MAPI properties by their schema name, such as
    /// "http://schemas.microsoft.com/mapi/proptag/0x39FE001E".
    /// </summary>
    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }
}
