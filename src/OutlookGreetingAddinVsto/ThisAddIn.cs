/*
 * Entry point of the VSTO add-in for Outlook. On startup it subscribes to new item windows and new
 * main windows and wraps each in an InspectorWatcher or ExplorerWatcher. These are held in two
 * lists until the window's Closed event removes them, and each watcher's Matches check filters out
 * duplicate window events. The ribbon comes from GreetingRibbon. Shutdown unhooks the events and
 * disposes every remaining watcher. The lower part is VSTO plumbing that obtains the host
 * Application, creates the task-pane collection and wires the Startup and Shutdown handlers.
 */
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace OutlookGreetingAddinVsto
{
    /// <summary>
    /// Type of EditorGreetingState.Mode.
    /// </summary>
    internal enum EditorMode
    {
        Initializing,
        Reply,
        NewMessage,
        ReplyComplete
    }

    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        /// <summary>
        /// Created in InitializeControls and disposed in OnShutdown.
        /// </summary>
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        internal Outlook.Application Application;

        /// <summary>
        /// Each list holds one watcher per open window. A watcher leaves its list when its window
        /// closes or at shutdown.
        /// </summary>
        private List<InspectorWatcher> _inspectorWatchers = new List<InspectorWatcher>();

        private List<ExplorerWatcher> _explorerWatchers = new List<ExplorerWatcher>();

        private object missing = System.Type.Missing;

        /// <summary>
        /// Held for the add-in's lifetime so their events stay connected.
        /// </summary>
        private Outlook.Inspectors _inspectors;

        /// <summary>
        /// Kept for NewExplorer in the same way as _inspectors.
        /// </summary>
        private Outlook.Explorers _explorers;

        /// <summary>
        /// Hooks new compose and main windows, then the main window already open.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            // Any exception here is logged and the add-in stays loaded, possibly with only some of
            // the hooks in place.
            try
            {
                _inspectors = Application.Inspectors;
                _inspectors.NewInspector += Inspectors_NewInspector;
                _explorers = Application.Explorers;
                _explorers.NewExplorer += Explorers_NewExplorer;
                // ActiveExplorer can return null, which AddExplorerWatcher ignores.
                AddExplorerWatcher(Application.ActiveExplorer());
                Logger.Info("Add-in gestartet.");
            }
            catch (Exception ex)
            {
                Logger.Error("Start des Add-ins fehlgeschlagen.", ex);
            }
        }

        /// <summary>
        /// Unhooks the collection events first so no new watchers are added, then disposes all
        /// watchers. Dispose does not raise Closed, so neither list changes while it is being
        /// iterated. Both lists are cleared afterwards.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            if (_inspectors != null)
            {
                _inspectors.NewInspector -= Inspectors_NewInspector;
                _inspectors = null;
            }

            if (_explorers != null)
            {
                _explorers.NewExplorer -= Explorers_NewExplorer;
                _explorers = null;
            }

            foreach (InspectorWatcher watcher in _inspectorWatchers)
            {
                watcher.Dispose();
            }

            foreach (ExplorerWatcher watcher in _explorerWatchers)
            {
                watcher.Dispose();
            }

            _inspectorWatchers.Clear();
            _explorerWatchers.Clear();
            Logger.Info("Add-in beendet.");
        }

        /// <summary>
        /// Exceptions are logged here so none reach Outlook from the event.
        /// </summary>
        private void Inspectors_NewInspector(Outlook.Inspector inspector)
        {
            try
            {
                AddInspectorWatcher(inspector);
            }
            catch (Exception ex)
            {
                Logger.Error("NewInspector-Verarbeitung fehlgeschlagen.", ex);
            }
        }

        /// <summary>
        /// Uses the same guard as for inspectors: errors are logged, not thrown back into Outlook.
        /// </summary>
        private void Explorers_NewExplorer(Outlook.Explorer explorer)
        {
            try
            {
                AddExplorerWatcher(explorer);
            }
            catch (Exception ex)
            {
                Logger.Error("NewExplorer-Verarbeitung fehlgeschlagen.", ex);
            }
        }

        /// <summary>
        /// A matching watcher means this inspector is already tracked, so the call is logged and
        /// ignored. Disposed watchers never match, so a closed window's watcher cannot block a new
        /// one.
        /// </summary>
        private void AddInspectorWatcher(Outlook.Inspector inspector)
        {
            if (inspector == null)
            {
                return;
            }

            foreach (InspectorWatcher watcher in _inspectorWatchers)
            {
                if (watcher.Matches(inspector))
                {
                    Logger.Info("Doppeltes NewInspector-Ereignis für denselben aktiven Inspector ignoriert.");
                    return;
                }
            }

            InspectorWatcher activeWatcher = new InspectorWatcher(inspector);
            activeWatcher.Closed += InspectorWatcher_Closed;
            _inspectorWatchers.Add(activeWatcher);

            Logger.Info("Inspector-Watcher registriert. Aktiv: " + _inspectorWatchers.Count.ToString());
            // Processed right away so the mail is attached without waiting for the first Activate
            // event.
            activeWatcher.ProcessNow();
        }

        private void AddExplorerWatcher(Outlook.Explorer explorer)
        {
            if (explorer == null)
            {
                return;
            }

            foreach (ExplorerWatcher watcher in _explorerWatchers)
            {
                if (watcher.Matches(explorer))
                {
                    Logger.Info("Doppeltes NewExplorer-Ereignis für denselben aktiven Explorer ignoriert.");
                    return;
                }
            }

            // Unlike inspectors, there is no immediate processing here. The ExplorerWatcher
            // attaches on its own inline-response and selection events.
            ExplorerWatcher activeWatcher = new ExplorerWatcher(explorer);
            activeWatcher.Closed += ExplorerWatcher_Closed;
            _explorerWatchers.Add(activeWatcher);

            Logger.Info("Explorer-Watcher registriert. Aktiv: " + _explorerWatchers.Count.ToString());
        }

        /// <summary>
        /// Raised after the watcher has already disposed itself, so this handler only unsubscribes
        /// and removes it from the list.
        /// </summary>
        private void InspectorWatcher_Closed(object sender, EventArgs e)
        {
            InspectorWatcher watcher = sender as InspectorWatcher;
            if (watcher == null)
            {
                return;
            }

            watcher.Closed -= InspectorWatcher_Closed;
            _inspectorWatchers.Remove(watcher);
            Logger.Info("Inspector-Watcher geschlossen. Aktiv: " + _inspectorWatchers.Count.ToString());
        }

        private void ExplorerWatcher_Closed(object sender, EventArgs e)
        {
            ExplorerWatcher watcher = sender as ExplorerWatcher;
            if (watcher == null)
            {
                return;
            }

            watcher.Closed -= ExplorerWatcher_Closed;
            _explorerWatchers.Remove(watcher);
            Logger.Info("Explorer-Watcher geschlossen. Aktiv: " + _explorerWatchers.Count.ToString());
        }

        /// <summary>
        /// If creating GreetingRibbon throws, the base class result is returned instead.
        /// </summary>
        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            try
            {
                return new GreetingRibbon();
            }
            catch (Exception ex)
            {
                Logger.Error("Ribbon-Objekt konnte nicht erstellt werden.", ex);
                return base.CreateRibbonExtensibilityObject();
            }
        }

        /// <summary>
        /// Startup and Shutdown handlers are attached here. FinishInitialization calls this before
        /// OnStartup, so the Startup handler is in place when the event is raised.
        /// </summary>
        private void InternalStartup()
        {
            Startup += new System.EventHandler(ThisAddIn_Startup);
            Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Outlook.Factory factory, IServiceProvider serviceProvider) :
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            // Globals.Factory accepts only one assignment, and a second one throws
            // NotSupportedException.
            Globals.Factory = factory;
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            // Application must be set before Startup runs, since ThisAddIn_Startup reads its
            // Inspectors, Explorers and ActiveExplorer. Globals.ThisAddIn, like Globals.Factory,
            // can be set only once.
            Application = GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");
            Globals.ThisAddIn = this;
            // Visual styles are enabled here so the WinForms dialogs use the current Windows
            // theme.
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeCachedData();
            // InitializeControls creates CustomTaskPanes, which BeginInitialization and
            // EndInitialization dereference.
            InitializeControls();
            InitializeComponents();
            InitializeData();
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            InternalStartup();
            OnStartup();
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            // BeginInit and EndInit bracket data binding for both the add-in and the task-pane
            // collection, and are closed in reverse order.
            BeginInitialization();
            BindToData();
            EndInitialization();
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            // Without a DataHost, or before its cache is initialized, no cached data is filled.
            if (DataHost == null)
            {
                return;
            }

            if (DataHost.IsCacheInitialized)
            {
                DataHost.FillCachedData(this);
            }
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        /// <summary>
        /// StartCaching, StopCaching, IsCached and NeedsFill forward to DataHost with this add-in
        /// as the host object.
        /// </summary>
        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void StartCaching(string memberName)
        {
            DataHost.StartCaching(this, memberName);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void StopCaching(string memberName)
        {
            DataHost.StopCaching(this, memberName);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private bool IsCached(string memberName)
        {
            return DataHost.IsCached(this, memberName);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            BeginInit();
            CustomTaskPanes.BeginInit();
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            CustomTaskPanes.EndInit();
            EndInit();
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private bool NeedsFill(string memberName)
        {
            return DataHost.NeedsFill(this, memberName);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            // Task panes are disposed before the base shutdown logic runs.
            if (CustomTaskPanes != null)
            {
                CustomTaskPanes.Dispose();
            }

            base.OnShutdown();
        }
    }
}
