// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.RegionManager: the RegionName attached
// property and navigation by view name, over the Unity container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CommonServiceLocator;
using Unity;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism.Regions
{
    public class RegionManager : IRegionManager, IRegionCollection
    {
        private readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();
        private readonly IUnityContainer container;

        public RegionManager(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Set in XAML on a ContentControl: the control becomes the region of that name in the
        /// region manager the bootstrapper registered. A later control with the same name takes
        /// the name over.
        /// </summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = d as ContentControl;
            if (host == null || e.NewValue == null || !ServiceLocator.IsLocationProviderSet)
                return;
            var manager = ServiceLocator.Current.GetInstance<IRegionManager>() as RegionManager;
            if (manager != null)
            {
                manager.regions[(string)e.NewValue] = new Region(host);
            }
        }

        public IRegionCollection Regions
        {
            get { return this; }
        }

        public IRegion this[string regionName]
        {
            get { return regions[regionName]; }
        }

        public void RequestNavigate(string regionName, Uri source)
        {
            Region region;
            if (!regions.TryGetValue(regionName, out region))
                return;
            string viewName = source.OriginalString;
            // In this stub an existing view is reused only when its type's full or short name
            // equals the Uri text, and views are never notified. Prism 4 also asks views that
            // implement INavigationAware through IsNavigationTarget, and it calls their
            // OnNavigatedFrom and OnNavigatedTo.
            object view = region.Views.FirstOrDefault(v => v.GetType().FullName == viewName || v.GetType().Name == viewName);
            if (view == null)
            {
                view = container.Resolve<object>(viewName);
                region.Add(view);
            }
            region.Activate(view);
        }
    }
}
