/*
 * A view model with no state and a constructor that does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Infrastructure.Models;

namespace Infrastructure.ViewModels
{
    public class DataPagerViewModel
    {
        public DataPagerViewModel()
        { }
    }
}
