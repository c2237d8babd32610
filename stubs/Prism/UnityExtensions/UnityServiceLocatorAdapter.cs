// Stands in for Prism 4's Microsoft.Practices.Prism.UnityExtensions.UnityServiceLocatorAdapter: the service locator over the Unity container.
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Unity;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }
    }
}
