/*
 * Code-behind for the camera management view. It builds its view model through LoadDataContext and
 * forwards each event to the matching view-model command or method. Where a command is used, it
 * passes the sender element so the view model can tell which expander, preset or cell raised it.
 * The view keeps no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infrastructure;
using Module.Camera.ViewModels;

namespace Module.Camera.Views
{
    /// <summary>
    /// 监控管理界面：摄像头列表与预置点、预览布局与视频格子、云台控制
    /// </summary>
    public partial class CameraManageView : UserControl
    {
        public CameraManageView()
        {
            InitializeComponent();
            this.LoadDataContext<CameraManageViewModel>(null);
        }

        private CameraManageViewModel ViewModel
        {
            // DataContext is cast on every call, so each handler assumes LoadDataContext has
            // already set a CameraManageViewModel.
            get { return (CameraManageViewModel)DataContext; }
        }

        private void CameraAdd_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CameraAdd();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            ViewModel.ExpanderCameraExpandedCommand.Execute(sender);
        }

        private void Preset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.CameraSensorSelectedCommand.Execute(sender);
        }

        private void Cell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.GridViewSelectedCommand.Execute(sender);
        }

        private void Cell_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.GridViewLoadedCommand.Execute(sender);
        }
    }
}
