// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Outlook): the add-in base class and the
// loader that Outlook's VSTO runtime would run. Only what ThisAddIn*.cs and
// WindowFormRegionCollection.cs call is here.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools.Outlook
{
    public interface Factory
    {
        CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent);

        Ribbon.RibbonFactory GetRibbonFactory();
    }

    public interface IFormRegion
    {
    }

    public abstract class FormRegionCollectionBase
    {
        protected FormRegionCollectionBase(IList<IFormRegion> list)
        {
            List = list;
        }

        protected IList<IFormRegion> List { get; }
    }

    public abstract class OutlookAddInBase
    {
        private readonly IServiceProvider _serviceProvider;

        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>
        /// Outlook add-ins keep no cached data, so there is no data host.
        /// </summary>
        protected CachedDataHost DataHost => null;

        /// <summary>
        /// The entry point the host calls: creates the class marked [StartupObject] with a factory
        /// and a service provider that hands out the host's Application, then runs the
        /// initialization steps in the runtime's order, which ends in Startup.
        /// </summary>
        public static OutlookAddInBase Load(Interop.Outlook.Application application)
        {
            Type type = typeof(OutlookAddInBase).Assembly.GetTypes().Single(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            var host = new Host(application);
            var addIn = (OutlookAddInBase)Activator.CreateInstance(type, host, host);
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();
            return addIn;
        }

        /// <summary>
        /// What Office asks the add-in for when it builds its ribbon.
        /// </summary>
        public IRibbonExtensibility RequestRibbon()
        {
            return CreateRibbonExtensibilityObject();
        }

        /// <summary>
        /// Called when Outlook exits.
        /// </summary>
        public void Unload()
        {
            OnShutdown();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)_serviceProvider.GetService(type);
        }

        protected void BeginInit()
        {
        }

        protected void EndInit()
        {
        }

        /// <summary>
        /// The add-in declares no form regions, so every collection is empty.
        /// </summary>
        internal IList<IFormRegion> GetFormRegions()
        {
            return new List<IFormRegion>();
        }

        internal object GetFormRegions(object window, Type collectionType)
        {
            return Activator.CreateInstance(collectionType, GetFormRegions());
        }

        private sealed class Host : Factory, IServiceProvider
        {
            private readonly Interop.Outlook.Application _application;

            internal Host(Interop.Outlook.Application application)
            {
                _application = application;
            }

            public object GetService(Type serviceType)
            {
                return serviceType.IsInstanceOfType(_application) ? _application : null;
            }

            public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
            {
                return new CustomTaskPaneCollection();
            }

            public Ribbon.RibbonFactory GetRibbonFactory()
            {
                return new Ribbon.RibbonFactory();
            }
        }
    }
}
