/*
 * On its first Loaded, the code-behind obtains a MonitorViewModel and passes the tab control to
 * it, both at load and after each tab change.
 */
using Infrastructure;
using Shell.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Shell.Views
{
    /// <summary>
    /// MonitorView.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorView : UserControl
    {
        public MonitorView()
        {
            this.InitializeComponent();

            this.Loaded += (sender, args) =>
            {
                // Loaded can fire again when the control is re-added to the visual tree; returning
                // once the DataContext holds the view model stops a second SelectionChanged
                // handler being attached.
                if (this.DataContext is MonitorViewModel)
                    return;

                this.LoadDataContext<MonitorViewModel>(vm =>
                {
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
