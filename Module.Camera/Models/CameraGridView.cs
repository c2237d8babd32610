/*
 * A plain data row for one video cell, with no change notification; CameraId and IsView are the
 * stored values, and Camera and CameraPanel are filled at run time.
 */
using System.Windows.Controls;

namespace Module.Camera.Models
{
    /// <summary>
    /// 视频格子（1..9）：显示的摄像头（CameraId，0为空闲）与是否预览中（IsView 1/0）
    /// </summary>
    public class CameraGridView
    {
        public int CameraGridViewId { get; set; }

        public int CellNumber { get; set; }

        public int CameraId { get; set; }

        public int IsView { get; set; }

        /// <summary>
        /// 格子加载后的视频面板
        /// </summary>
        public DockPanel CameraPanel { get; set; }

        public Camera Camera { get; set; }
    }
}
