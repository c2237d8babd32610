// Stands in for Prism 4's region over a ContentControl: the host shows the region's one active view.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds the views added to a region; the first one added, or the one navigated to, is shown
    /// as the content of the host.
    /// </summary>
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();
        private readonly ContentControl host;

        public Region(ContentControl host)
        {
            this.host = host;
        }

        public IEnumerable<object> Views
        {
            get { return views.ToArray(); }
        }

        public object Add(object view)
        {
            views.Add(view);
            if (host.Content == null)
            {
                host.Content = view;
            }
            return view;
        }

        public void Remove(object view)
        {
            views.Remove(view);
            if (host.Content == view)
            {
                host.Content = views.FirstOrDefault();
            }
        }

        public void Activate(object view)
        {
            host.Content = view;
        }
    }
}
