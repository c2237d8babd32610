// Stands in for Prism 4's Microsoft.Practices.Prism.UnityExtensions.UnityBootstrapper, over the real Unity container.
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    /// <summary>
    /// Run: module catalog, container, service locator, shell, then the modules.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            ModuleCatalog = CreateModuleCatalog();
            Container = new UnityContainer();
            ConfigureContainer();
            ServiceLocator.SetLocatorProvider(() => Container.Resolve<IServiceLocator>());
            Shell = CreateShell();
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        /// <summary>
        /// Registers the catalog, the service locator, one region manager and one event
        /// aggregator; Unity resolves IUnityContainer to the container itself.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);
            Container.RegisterInstance<IServiceLocator>(new UnityServiceLocatorAdapter(Container));
            Container.RegisterInstance<IRegionManager>(new RegionManager(Container));
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
        }

        protected abstract DependencyObject CreateShell();

        /// <summary>
        /// Creates each catalog module through the container, in catalog order, and initializes it.
        /// </summary>
        protected virtual void InitializeModules()
        {
            foreach (var moduleType in ModuleCatalog.ModuleTypes.ToList())
            {
                var module = (IModule)Container.Resolve(moduleType);
                module.Initialize();
            }
        }
    }
}
