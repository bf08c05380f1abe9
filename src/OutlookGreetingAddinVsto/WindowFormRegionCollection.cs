/*
 * Wraps a list of form regions in the FormRegionCollectionBase type by passing the list unchanged
 * to the base constructor.
 */
using Microsoft.Office.Tools.Outlook;
using System.Collections.Generic;
using System.Diagnostics;

namespace OutlookGreetingAddinVsto
{
    [DebuggerNonUserCode()]
    internal sealed class WindowFormRegionCollection : FormRegionCollectionBase
    {
        public WindowFormRegionCollection(IList<IFormRegion> list) : 
                base(list)
        {
        }
    }
}
