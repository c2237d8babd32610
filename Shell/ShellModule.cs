using System;
using Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using Shell.Models;
using Shell.Views;
using Unity;

namespace Shell
{
    /// <summary>
    /// Prism module of the shell: starts the trial period and registers the six main views under
    /// their full type names, the names the shell navigates to.
    /// </summary>
    public class ShellModule : IModule
    {
        private readonly IUnityContainer container;

        public ShellModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // The trial runs for EvaluationDays from the first start, whose date is recorded then.
            Configuration config = Configuration.Instance;
            if (config.FirstRunDate == default(DateTime))
            {
                config.FirstRunDate = DateTime.Now;
                InfUtility.Serialize(config, Configuration.Path);
            }
            InfMediator.Instance.FirstRunTime = config.FirstRunDate;
            InfMediator.Instance.ExpiryDateTime = config.FirstRunDate.AddDays(config.EvaluationDays);

            container.RegisterType<object, MonitorView>(typeof(MonitorView).FullName);
            container.RegisterType<object, HistoryView>(typeof(HistoryView).FullName);
            container.RegisterType<object, CameraView>(typeof(CameraView).FullName);
            container.RegisterType<object, MaintainView>(typeof(MaintainView).FullName);
            container.RegisterType<object, ManageView>(typeof(ManageView).FullName);
            container.RegisterType<object, PortableView>(typeof(PortableView).FullName);
        }
    }
}
