using System.Windows;
using System.Windows.Media;

namespace Infrastructure
{
    public static class WPFTreeHelper
    {
        /// <summary>
        /// The first element of type T below parent in the visual tree, depth first; null if none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? FindChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
