// Stands in for Prism 4's Microsoft.Practices.Prism.Modularity.IModule.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
