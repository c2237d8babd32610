/*
 * Prism module that, when its Initialize is called by the module loader, registers the sensor
 * module's ten views in the Unity container.
 */
using Microsoft.Practices.Prism.Modularity;
using Module.Sensor.Views;
using Module.Sensor.ViewModels;
using Unity;
using Unity.Injection;

namespace Module.Sensor
{
    public class SensorModule : IModule
    {
        private readonly IUnityContainer container;
        
        public SensorModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            RegisterType();            
        }

        private void RegisterType()
        {
            // Each view is registered as a named mapping from object, keyed by its full type name,
            // so resolving object under that name builds the view. The empty InjectionMember array
            // adds no extra injection settings. A new view must be added here under its full name,
            // or lookups by that name fail.
            container.RegisterType<object, AreaMonitorView>(typeof(AreaMonitorView).FullName, new InjectionMember[] { });
            container.RegisterType<object, MapView>(typeof(MapView).FullName, new InjectionMember[] { });
            container.RegisterType<object, AreaSensorAllListView>(typeof(AreaSensorAllListView).FullName, new InjectionMember[] { });
            container.RegisterType<object, StatisticsReportView>(typeof(StatisticsReportView).FullName, new InjectionMember[] { });
            container.RegisterType<object, HistoryQueryView>(typeof(HistoryQueryView).FullName, new InjectionMember[] { });
            container.RegisterType<object, SensorManageView>(typeof(SensorManageView).FullName, new InjectionMember[] { });
            container.RegisterType<object, LinkManageView>(typeof(LinkManageView).FullName, new InjectionMember[] { });
            container.RegisterType<object, NetworkSetView>(typeof(NetworkSetView).FullName, new InjectionMember[] { });
            container.RegisterType<object, AreaManageView>(typeof(AreaManageView).FullName, new InjectionMember[] { });
            container.RegisterType<object, SendReceiveView>(typeof(SendReceiveView).FullName, new InjectionMember[] { });            
        }
    }
}
