namespace Microsoft.Office.Core
{
    /// <summary>
    /// The ribbon control Office passes to an onAction callback. The add-in reads none of its
    /// members.
    /// </summary>
    public interface IRibbonControl
    {
    }
}
