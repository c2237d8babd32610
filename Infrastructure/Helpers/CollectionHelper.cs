/*
 * Adds or removes an item of an ObservableCollection through DispatcherHelper, so the change
 * happens on the UI thread that a bound view requires.
 */
using System.Collections.ObjectModel;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Changes a bound collection from any thread by doing it on the UI thread.
    /// </summary>
    public static class CollectionHelper
    {
        public static void InvokeAdd<T>(this ObservableCollection<T> collection, T item)
        {
            DispatcherHelper.DispatcherInvoke(() => collection.Add(item));
        }

        /// <summary>
        /// When another thread calls this and a UI dispatcher exists, it returns before the add
        /// runs, so the item may not be in the collection yet; queued adds run in the order they
        /// were queued.
        /// </summary>
        public static void BeginInvokeAdd<T>(this ObservableCollection<T> collection, T item)
        {
            DispatcherHelper.DispatcherBeginInvoke(() => collection.Add(item));
        }

        public static void InvokeRemove<T>(this ObservableCollection<T> collection, T item)
        {
            DispatcherHelper.DispatcherInvoke(() => collection.Remove(item));
        }

        public static void BeginInvokeRemove<T>(this ObservableCollection<T> collection, T item)
        {
            DispatcherHelper.DispatcherBeginInvoke(() => collection.Remove(item));
        }
    }
}
