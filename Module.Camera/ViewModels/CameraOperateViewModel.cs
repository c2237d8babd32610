/*
 * View model for a dialog that creates or edits one camera. The constructor takes the brand list
 * from the shared CameraMediator and starts a blank camera set to the last brand. SaveCameraInfo
 * validates CurrentCamera and, depending on IsEditing, either updates the matching camera already
 * held in CameraMediator.Instance.Cameras or inserts a new one through the repository and adds it
 * to that list. ResetCameraInfo undoes edits by reading the stored camera back, or starts a new
 * blank one.
 */
namespace Module.Camera.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure;
    using Infrastructure.ViewModels;
    using Infrastructure.Views;
    using Module.Camera.Brands;
    using Module.Camera.Models;
    using System;

    /// <summary>
    /// 摄像机新建编辑窗口ViewModel
    /// </summary>
    public class CameraOperateViewModel : CameraViewModelBase
    {
        private string operateName;
        private Models.Camera currentCamera;

        /// <summary>
        /// 获取或设置一个值，表示当前摄像机信息是否为编辑中
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>
        /// 获取或设置一个值，表示当前的操作名（如：新建、编辑）
        /// </summary>
        public string OperateName
        {
            get
            {
                return this.operateName;
            }

            set
            {
                this.operateName = value;
                // The literal must match the property name exactly, or bound controls will not
                // refresh.
                this.RaisePropertyChanged("OperateName");
            }
        }

        /// <summary>
        /// 获取或设置一个值，表示当前操作的摄像机信息
        /// </summary>
        public Models.Camera CurrentCamera
        {
            get
            {
                return this.currentCamera;
            }

            set
            {
                this.currentCamera = value;
                this.RaisePropertyChanged("CurrentCamera");
            }
        }

        /// <summary>
        /// 获取摄像机品牌类相关绑定项
        /// </summary>
        public IEnumerable<ICameraBrand> CameraBrands { get; set; }

        /// <summary>
        /// 初始化CameraOperateViewModel类的新实例
        /// </summary>
        public CameraOperateViewModel()
        {
            this.CameraBrands = CameraMediator.Instance.CameraBrands;
            this.CurrentCamera = new Models.Camera();
            // New cameras default to the last brand in the list, so CameraBrands must not be
            // empty: LastOrDefault would return null and reading ChineseName would throw.
            this.CurrentCamera.BrandName = this.CameraBrands.LastOrDefault().ChineseName;
        }

        /// <summary>
        /// 保存窗口信息
        /// </summary>
        public bool SaveCameraInfo()
        {
            // 新建或编辑成功时，标志位为真
            bool result = false;
            // Validation runs before the processing message is shown, so a failed check returns
            // false without opening any window.
            if (!this.CurrentCamera.CheckData())
            {
                return result;
            }

            //// 提示处理中的信息
            MessageBoxWindow window = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
            // Show is not modal, so the save below runs while the message is on screen.
            window.Show();

            // 判断当前是新建还是编辑
            Models.Camera camera = new Models.Camera();
            if (this.IsEditing)
            {
                // The stored instance is found by CameraId in the shared in-memory list, so the
                // object passed to UpdateCamera is the one other views already hold.
                camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == this.CurrentCamera.CameraId);

                // 数据不为空则编辑成功，如果为空则失败：不做任何响应
                if (camera != null)
                {
                    // 有对象，则更新对象数据
                    InfUtility.SetProperties(CurrentCamera, camera);

                    // 根据品牌名设置Camera品牌
                    IEnumerable<CameraBrandFactory> factories = CameraBrandFactory.GetCameraBrandFactories();
                    // Each factory builds a brand so its ChineseName can be compared with the
                    // chosen BrandName, and the first match wins.
                    CameraBrandFactory currentFactory = factories.FirstOrDefault(b => b.CreateCameraBrand().ChineseName.Equals(this.CurrentCamera.BrandName));
                    camera.CameraBrand = currentFactory.CreateCameraBrand();

                    CameraMediator.Instance.Repository.UpdateCamera(camera);
                    window.Close();
                    result = true;
                }
            }
            else
            {
                // 如果没有，则新建对象
                InfUtility.SetProperties(CurrentCamera, camera);

                // 根据品牌名设置Camera品牌
                IEnumerable<CameraBrandFactory> factories = CameraBrandFactory.GetCameraBrandFactories();
                CameraBrandFactory currentFactory = factories.FirstOrDefault(b => b.CreateCameraBrand().ChineseName.Equals(this.CurrentCamera.BrandName));
                camera.CameraBrand = currentFactory.CreateCameraBrand();

                // The repository returns the new identifier, and that value is stored on the
                // camera.
                camera.CameraId = CameraMediator.Instance.Repository.InsertCamera(camera);

                // 编号大于0则新建成功
                if (camera.CameraId > 0)
                {
                    // The camera joins the shared list only after an identifier above zero comes
                    // back, so a later edit can find it by CameraId.
                    CameraMediator.Instance.Cameras.Add(camera);

                    // 新建操作成功
                    result = true;
                }

                // The message closes whether or not the insert succeeded.
                window.Close();
            }

            return result;
        }

        /// <summary>
        /// 重置窗口信息
        /// </summary>
        public void ResetCameraInfo()
        {
            if (this.IsEditing)
            {
                Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == this.CurrentCamera.CameraId);
                if (camera != null)
                {
                    // The arguments are the reverse of the ones used when saving, so the stored
                    // values flow back into CurrentCamera and discard unsaved edits.
                    InfUtility.SetProperties(camera, CurrentCamera);
                }
            }
            else
            {
                // The new instance goes through the setter, so the dialog rebinds to the blank
                // camera.
                this.CurrentCamera = new Models.Camera();
                this.CurrentCamera.BrandName = this.CameraBrands.LastOrDefault().ChineseName;
            }
        }
    }
}
