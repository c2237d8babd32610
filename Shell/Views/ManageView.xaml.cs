/*
 * On its first Loaded, the code-behind obtains a ManageViewModel and reports the tab control's
 * selection to it, once at load and again on each tab change.
 */
using Infrastructure;
using Shell.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Shell.Views
{
    /// <summary>
    /// ManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageView : UserControl
    {
        public ManageView()
        {
            this.InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (this.DataContext is ManageViewModel)
                    return;

                this.LoadDataContext<ManageViewModel>(vm =>
                {
                    vm.TabSelectionChanged(tabCtrl);

                    tabCtrl.SelectionChanged += (s, e) => {
                        // SelectionChanged bubbles up from nested selectors such as combo boxes
                        // and list boxes, so only events whose source is a TabControl reach the
                        // view model.
                        if(e.Source is TabControl)
                            vm.TabSelectionChanged(tabCtrl);
                    };
                });
            };
        }
    }
}
