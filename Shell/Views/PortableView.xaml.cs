/*
 * On its first Loaded, the code-behind obtains a PortableViewModel and keeps it informed of the
 * tab control's selection.
 */
using Infrastructure;
using Shell.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Shell.Views
{
    /// <summary>
    /// PortableView.xaml 的交互逻辑
    /// </summary>
    public partial class PortableView : UserControl
    {
        public PortableView()
        {
            this.InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (this.DataContext is PortableViewModel)
                    return;

                this.LoadDataContext<PortableViewModel>(vm =>
                {
                    // This first call gives the view model the tab that is already selected at
                    // load, before any SelectionChanged has fired.
                    vm.TabSelectionChanged(tabCtrl);

                    tabCtrl.SelectionChanged += (s, e) => {
                        if (e.Source is TabControl)
                            vm.TabSelectionChanged(tabCtrl);
                    };
                });
            };
        }


    }
}
