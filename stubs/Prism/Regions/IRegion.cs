// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegion: only the members this project calls.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        IEnumerable<object> Views { get; }

        object Add(object view);

        void Remove(object view);
    }
}
