/*
 * Dialog that creates or edits a camera through a CameraOperateViewModel. ShowAddWindow or
 * ShowEditWindow loads the view model and opens the window modally. Save_Click asks the view model
 * to save, then either closes the window with a result message or shows a failure prompt.
 * Reset_Click asks it to reset the form.
 */
using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Module.Camera.ViewModels;

namespace Module.Camera.Views
{
    /// <summary>
    /// 新建/编辑摄像头窗体：保存后关闭，WindowClosed的sender为结果信息
    /// </summary>
    public partial class CameraOperateWindow : WindowBase
    {
        public CameraOperateWindow()
        {
            InitializeComponent();
        }

        public void ShowAddWindow()
        {
            this.LoadDataContext<CameraOperateViewModel>(vm => vm.OperateName = vm.LangConfig.AddCameraLabel);
            this.ShowDialog();
        }

        /// <summary>
        /// 表单编辑摄像头的副本，保存时写回
        /// </summary>
        public void ShowEditWindow(Models.Camera camera)
        {
            this.LoadDataContext<CameraOperateViewModel>(vm =>
            {
                // IsEditing is set here so that Save_Click later picks the edit success message
                // instead of the add one.
                vm.IsEditing = true;
                vm.OperateName = vm.LangConfig.EditCameraLabel;
                Models.Camera copy = new Models.Camera();
                camera.SetProperties(copy);
                vm.CurrentCamera = copy;
            });
            this.ShowDialog();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            CameraOperateViewModel vm = (CameraOperateViewModel)DataContext;
            if (vm.SaveCameraInfo())
            {
                // The text passed to WindowClose is the result the window reports on closing; on a
                // failed save the window stays open.
                this.WindowClose(vm.IsEditing ? vm.LangConfig.EditCameraSucceedLabel : vm.LangConfig.AddCameraSucceedLabel);
            }
            else
            {
                vm.ShowPrompt(vm.LangConfig.SaveCameraFailedLabel);
            }
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            ((CameraOperateViewModel)DataContext).ResetCameraInfo();
        }
    }
}
