/*
 * Contract each camera brand fulfils: a display name that Camera.BrandName is matched against, its
 * PTZ command codes, and start and stop of one preview with PTZ control on it.
 */
using System.Windows.Forms.Integration;

namespace Module.Camera.Brands
{
    /// <summary>
    /// 摄像头品牌：视频预览与云台控制
    /// </summary>
    public interface ICameraBrand
    {
        /// <summary>
        /// 品牌显示名，Camera.BrandName按此名选取品牌
        /// </summary>
        string ChineseName { get; }

        /// <summary>
        /// 此品牌的云台命令码
        /// </summary>
        IPTZCommand BrandPTZCommand { get; }

        /// <summary>
        /// 在已加入界面的host中预览摄像头；视频控件以格子编号命名
        /// </summary>
        bool StartView(WindowsFormsHost host, Models.Camera camera);

        bool StopView();

        bool PTZControl(int command);

        /// <summary>
        /// presetIndex is the preset number on the device.
        /// </summary>
        bool PTZPreset(int command, int presetIndex);
    }
}
