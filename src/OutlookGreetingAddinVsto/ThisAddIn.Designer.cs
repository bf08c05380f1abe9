using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;

namespace OutlookGreetingAddinVsto
{
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed partial class Globals
    {
        /// <summary>
        /// Static holders the VSTO runtime fills once at startup.
        /// </summary>
        private static Factory _factory;
        private static global::OutlookGreetingAddinVsto.ThisAddIn _thisAddIn;
        private static global::OutlookGreetingAddinVsto.ThisRibbonCollection _thisRibbonCollection;
        private static global::OutlookGreetingAddinVsto.ThisFormRegionCollection _thisFormRegionCollection;

        private Globals()
        {
        }

        internal static global::OutlookGreetingAddinVsto.ThisAddIn ThisAddIn
        {
            get { return _thisAddIn; }
            set
            {
                // Only the first assignment is accepted; any later one throws
                // NotSupportedException.
                if ((_thisAddIn == null))
                {
                    _thisAddIn = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }

        internal static Factory Factory
        {
            get { return _factory; }
            set
            {
                // Only the first assignment is accepted; any later one throws
                // NotSupportedException.
                if ((_factory == null))
                {
                    _factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }

        internal static global::OutlookGreetingAddinVsto.ThisRibbonCollection Ribbons
        {
            get
            {
                if ((_thisRibbonCollection == null))
                {
                    // Created on first access; Factory must already be set by then.
                    _thisRibbonCollection = new global::OutlookGreetingAddinVsto.ThisRibbonCollection(Globals.Factory.GetRibbonFactory());
                }
                return _thisRibbonCollection;
            }
        }

        internal static global::OutlookGreetingAddinVsto.ThisFormRegionCollection FormRegions
        {
            get
            {
                if ((_thisFormRegionCollection == null))
                {
                    // Created on first access; ThisAddIn must already be set by then.
                    _thisFormRegionCollection = new global::OutlookGreetingAddinVsto.ThisFormRegionCollection(ThisAddIn.GetFormRegions());
                }
                return _thisFormRegionCollection;
            }
        }
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : 
                base(factory)
        {
        }

        /// <summary>
        /// Ribbons belonging to one Inspector or Explorer window.
        /// </summary>
        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get
            {
                return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector);
            }
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get
            {
                return this.GetRibbonContextCollection<ThisRibbonCollection>(explorer);
            }
        }
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        public ThisFormRegionCollection(System.Collections.Generic.IList<Microsoft.Office.Tools.Outlook.IFormRegion> list) : 
                base(list)
        {
        }

        /// <summary>
        /// Form regions shown in the given window, cast to the window-level collection type.
        /// </summary>
        internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get
            {
                return ((WindowFormRegionCollection)(Globals.ThisAddIn.GetFormRegions(explorer, typeof(WindowFormRegionCollection))));
            }
        }

        internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get
            {
                return ((WindowFormRegionCollection)(Globals.ThisAddIn.GetFormRegions(inspector, typeof(WindowFormRegionCollection))));
            }
        }
    }
}
