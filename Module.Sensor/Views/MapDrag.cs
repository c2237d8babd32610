using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Module.Sensor.Views
{
    /// <summary>
    /// Moves the items of a map, laid out on a Canvas, while the Thumb in their template is dragged.
    /// </summary>
    internal static class MapDrag
    {
        /// <summary>
        /// move shifts the item by the drag and returns its new place; moved runs when the drag
        /// ends.
        /// </summary>
        public static void Attach<T>(ItemsControl map, Func<T, Vector, Point> move, Action<T> moved) where T : class
        {
            map.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler((s, e) =>
            {
                var item = ((FrameworkElement)e.OriginalSource).DataContext as T;
                if (item != null)
                {
                    var place = move(item, new Vector(e.HorizontalChange, e.VerticalChange));
                    var container = (UIElement)map.ItemContainerGenerator.ContainerFromItem(item);
                    Canvas.SetLeft(container, place.X);
                    Canvas.SetTop(container, place.Y);
                }
            }));
            map.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler((s, e) =>
            {
                var item = ((FrameworkElement)e.OriginalSource).DataContext as T;
                if (item != null)
                {
                    moved(item);
                }
            }));
        }
    }
}
