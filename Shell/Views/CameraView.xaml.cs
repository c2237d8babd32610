/*
 * Code-behind for the camera view. On Loaded it attaches a CameraViewModel unless one is already
 * the DataContext. It then passes the tab control to the view model once, and again after each tab
 * change raised by the tab control itself.
 */
#region

using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Shell.ViewModels;

#endregion

namespace Shell.Views
{
    /// <summary>
    /// CameraView.xaml 的交互逻辑
    /// </summary>
    public partial class CameraView : UserControl
    {
        public CameraView()
        {
            InitializeComponent();
            Loaded += delegate
                          {
                              // Loaded can fire again when the view re-enters the visual tree, for
                              // example after navigating back; this guard stops a second view
                              // model load and a duplicate SelectionChanged subscription.
                              if (!(DataContext is CameraViewModel))
                              {
                                  this.LoadDataContext<CameraViewModel>(vm =>
                                                                        {
                                                                            // The first call syncs the view model with the tab
                                                                            // selected at load time, before any user change.
                                                                            vm.TabSelectionChanged(tabCtrl);
                                                                            tabCtrl.SelectionChanged += (s, e) =>
                                                                                                        {
                                                                                                            // SelectionChanged bubbles up from nested selectors
                                                                                                            // such as list or combo boxes inside the tabs, so
                                                                                                            // only events whose source type is named
                                                                                                            // "TabControl" are forwarded.
                                                                                                            if (
                                                                                                                e.Source.
                                                                                                                    GetType
                                                                                                                    ().Name
                                                                                                                    .Equals(
                                                                                                                        "TabControl"))
                                                                                                                vm.
                                                                                                                    TabSelectionChanged
                                                                                                                    (tabCtrl);
                                                                                                        };
                                                                        });
                              }
                          };
        }
    }
}
