/*
 * Code-behind for the About window: closes on btnClose, drags the window while the left button is
 * held on the title border, and on Loaded attaches an AboutViewModel whose CurrentWindow is this
 * window.
 */
#region

using System.Windows;
using System.Windows.Input;
using Infrastructure;
using Infrastructure.Base;
using Shell.ViewModels;
#endregion

namespace Shell.Views
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : CustomWindowBase
    {
        public AboutWindow()
        {
            InitializeComponent();
            btnClose.Click += (s, e) => Close();
            borderTitle.MouseMove += (sender, e) =>
                                        {
                                            // DragMove is only valid while the left button is
                                            // pressed, hence the check.
                                            if (e.LeftButton == MouseButtonState.Pressed) DragMove();
                                        };
            Loaded += delegate
                          {
                              this.LoadDataContext<AboutViewModel>(vm => vm.CurrentWindow = this);
                          };
        }
    }
}
