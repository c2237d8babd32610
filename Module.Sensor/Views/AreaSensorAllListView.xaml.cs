using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommonServiceLocator;
using Infrastructure;
using Microsoft.Practices.Prism.Regions;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// Every area as a tile of its sensors, sized by the zoom sliders; a tile's detail button shows
    /// that area's sensor list in the same region.
    /// </summary>
    public partial class AreaSensorAllListView : UserControl
    {
        public AreaSensorAllListView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                // Loaded fires on every display, but the view model and handlers are set up only
                // once.
                if (!(DataContext is AreaSensorAllListViewModel))
                {
                    this.LoadDataContext<AreaSensorAllListViewModel>(vm =>
                    {
                        // Each slider stores its value first, then asks the view model to apply
                        // it.
                        this.horizontalZoom.ValueChanged += (s, e) =>
                        {
                            vm.HorizontalZoomLevel = e.NewValue;
                            vm.HorizontalZoomLevelChange();
                        };
                        this.verticalZoom.ValueChanged += (s, e) =>
                        {
                            vm.VerticalZoomLevel = e.NewValue;
                            vm.VerticalZoomLevelChange();
                        };
                        // One handler on the list catches clicks from every button inside it. The
                        // clicked button's DataContext is its item.
                        this.areaList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
                        {
                            var button = (FrameworkElement)e.OriginalSource;
                            // Tag "detail" marks an area's button. Any other button shows that
                            // item's sensor details.
                            if ("detail".Equals(button.Tag))
                            {
                                ShowDetailList((Area)button.DataContext);
                            }
                            else
                            {
                                vm.SensorDetailShow(button.DataContext);
                            }
                        }));
                    });
                }
            };
        }

        /// <summary>
        /// The list view is added to the region once and navigated to by its name.
        /// </summary>
        private static void ShowDetailList(Area area)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            var region = regionManager.Regions["AreaSensorListRegion"];
            // A list view already in the region is reused, so repeated clicks never add a second
            // one.
            var view = region.Views.OfType<AreaSensorListView>().FirstOrDefault() ?? (AreaSensorListView)region.Add(new AreaSensorListView());
            regionManager.RequestNavigate("AreaSensorListRegion", new Uri(typeof(AreaSensorListView).FullName, UriKind.Relative));
            // The area is shown after navigation has activated the view.
            view.ShowArea(area);
        }
    }
}
