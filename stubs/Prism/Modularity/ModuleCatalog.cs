// Stands in for Prism 4's Microsoft.Practices.Prism.Modularity module catalog: the module types, in the order added.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModuleCatalog
    {
        IEnumerable<Type> ModuleTypes { get; }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> moduleTypes = new List<Type>();

        public IEnumerable<Type> ModuleTypes
        {
            get { return moduleTypes; }
        }

        public ModuleCatalog AddModule(Type moduleType)
        {
            moduleTypes.Add(moduleType);
            return this;
        }
    }
}
