using Microsoft.Practices.Prism.Modularity;
using Module.Portable.Commands;
using Module.Portable.Models;
using Module.Portable.Transmission;
using Module.Portable.Views;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Module.Portable
{
    /// <summary>
    /// Prism module of the portable instruments: registers its screens by full name, the one serial
    /// port that every view model shares, and the command settings, which are also the command
    /// factory.
    /// </summary>
    public class PortableModule : IModule
    {
        private readonly IUnityContainer container;

        public PortableModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            RegisterType();
        }

        private void RegisterType()
        {
            container.RegisterType<object, PortableManageView>(typeof(PortableManageView).FullName, new InjectionMember[] { });
            container.RegisterType<object, MessageUploadView>(typeof(MessageUploadView).FullName, new InjectionMember[] { });
            container.RegisterType<object, MessageQueryView>(typeof(MessageQueryView).FullName, new InjectionMember[] { });

            container.RegisterInstance<ISerialPort>(SerialPortCreator.Create());

            CommandSettings settings = Configuration.Instance.CommandSettings;
            settings.Register("ASN", new Command("ASN"))
                .Register("BNA", new Command("BNA"))
                .Register("BUS", new Command("BUS"))
                .Register(FdtCommand.Name, new FdtCommand());
            container.RegisterInstance(settings);
            container.RegisterInstance<ICommandFactory>(settings);
        }
    }
}
