using System;
using System.Windows;
using CommonServiceLocator;
using Infrastructure.ViewModels;

namespace Infrastructure
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Resolves the view model through the container, makes it the element's DataContext
        /// (and, on a window, gives it the window as CurrentWindow), then runs init on it.
        /// </summary>
        public static void LoadDataContext<T>(this FrameworkElement element, Action<T> init)
        {
            T viewModel = ServiceLocator.Current.GetInstance<T>();
            element.DataContext = viewModel;
            var baseViewModel = viewModel as ViewModelBase;
            if (baseViewModel != null && element is Window)
                baseViewModel.CurrentWindow = (Window)element;
            if (init != null)
                init(viewModel);
        }
    }
}
