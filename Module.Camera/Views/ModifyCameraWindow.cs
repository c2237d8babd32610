/*
 * Opens the base camera form as an add form bound to the given ModifyCameraViewModel, setting the
 * view model's window and title before binding it.
 */
using Module.Camera.ViewModels;

namespace Module.Camera.Views
{
    /// <summary>
    /// 添加摄像头窗体（CameraViewModel用）：CameraOperateWindow的新建表单，关闭后由SavedCamera取得保存的摄像头
    /// </summary>
    public class ModifyCameraWindow : CameraOperateWindow
    {
        public ModifyCameraWindow(ModifyCameraViewModel viewModel)
        {
            viewModel.CurrentWindow = this;
            viewModel.OperateName = viewModel.LangConfig.AddCameraLabel;
            DataContext = viewModel;
        }
    }
}
