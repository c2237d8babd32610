using System.Windows;
using System.Windows.Controls;
using Module.Camera.ViewModels;

namespace Module.Camera.Views
{
    /// <summary>
    /// 报警联动视频：在主窗口上弹出，显示摄像头视频及报警检测点信息
    /// </summary>
    public partial class CameraAutoView : UserControl
    {
        public CameraAutoView(CameraAutoViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.popup = popup;
            // The video first: it writes the sensor line that the message label copies.
            content.Loaded += (s, e) =>
            {
                viewModel.GridViewLoadedCommand.Execute(videoPanel);
                viewModel.MsgPanelLoadedCommand.Execute(msgPanel);
            };
            popup.PlacementTarget = Application.Current.MainWindow;
            popup.IsOpen = true;
        }
    }
}
