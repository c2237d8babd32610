/*
 * Reports the camera an add form saved by comparing the shared camera list's size with its size
 * when this view model was created.
 */
using System.Linq;

namespace Module.Camera.ViewModels
{
    /// <summary>
    /// 添加摄像头窗口（ModifyCameraWindow）的ViewModel：新建表单同CameraOperateViewModel，并给出保存的摄像头
    /// </summary>
    public class ModifyCameraViewModel : CameraOperateViewModel
    {
        private readonly int cameraCount = CameraMediator.Instance.Cameras.Count;

        /// <summary>
        /// 窗口保存的摄像头（保存时加在摄像头列表末尾），未保存时为null
        /// </summary>
        public Models.Camera SavedCamera
        {
            // Growth from, say, 5 to 6 entries returns the sixth camera; no growth returns null.
            get { return CameraMediator.Instance.Cameras.Count > cameraCount ? CameraMediator.Instance.Cameras.Last() : null; }
        }
    }
}
