// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionManager: only the members this project calls.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Shows in the named region the view registered in the container under the Uri's name,
        /// created on the first request and reused after.
        /// </summary>
        void RequestNavigate(string regionName, Uri source);
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }
    }
}
