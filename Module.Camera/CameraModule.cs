using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Infrastructure.Event;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Module.Camera.ViewModels;
using Module.Camera.Views;
using Unity;
using Unity.Injection;

namespace Module.Camera
{
    /// <summary>
    /// Prism module of the cameras: registers the camera screen, makes the region of the alarm
    /// pop-up and opens or closes that pop-up when a sensor linked to a preset enters or leaves
    /// alarm.
    /// </summary>
    public class CameraModule : IModule
    {
        /// <summary>
        /// Region that holds the open CameraAutoViews.
        /// </summary>
        public const string CameraAutoRegionName = "CameraAutoRegion";

        private readonly IUnityContainer container;

        public CameraModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<object, CameraManageView>(typeof(CameraManageView).FullName, new InjectionMember[] { });
            // The pop-up opens over the main window, so its region needs no place in a window.
            RegionManager.SetRegionName(new ContentControl(), CameraAutoRegionName);
            // Raised on the gathering thread; the pop-up is a view, so it is handled on the UI thread.
            InfMediator.CameraGoToPresetEvent += (s, e) => Application.Current.Dispatcher.BeginInvoke(new Action(() => CameraAlarm((SensorModel)s)));
        }

        /// <summary>
        /// On alarm, shows the first camera with a preset linked to the sensor; when the alarm
        /// clears, asks that sensor's pop-up to close.
        /// </summary>
        private void CameraAlarm(SensorModel sensor)
        {
            if (!sensor.IsAlarm)
            {
                container.Resolve<IEventAggregator>().GetEvent<CameraAutoCloseEvent>().Publish(sensor.Id.ToString());
                return;
            }
            Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(c => c.CameraSensors.Any(v => v.SensorId == sensor.Id));
            if (camera == null)
                return;
            CameraAutoViewModel viewModel = container.Resolve<CameraAutoViewModel>();
            viewModel.CurrentCamera = camera;
            viewModel.SensorInfo = sensor;
            container.Resolve<IRegionManager>().Regions[CameraAutoRegionName].Add(new CameraAutoView(viewModel));
        }
    }
}
