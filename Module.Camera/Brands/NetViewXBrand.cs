/*
 * Wraps one AxNetViewX ActiveX control per brand instance. StartView creates the control, docks it
 * in the given host, copies the camera's connection fields into it and starts the stream. StopView
 * and both PTZ calls then act on that same control. Each call returns true only when the control
 * reports a nonzero result, and before StartView the other three calls return false.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AxNETVIEWXLib;

namespace Module.Camera.Brands
{
    /// <summary>
    /// NetViewX视频控件（AxNetViewX）的品牌：一个实例对应一路预览
    /// </summary>
    public class NetViewXBrand : ICameraBrand
    {
        /// <summary>
        /// The command codes hold no state, so all instances share one object.
        /// </summary>
        private static readonly IPTZCommand ptzCommand = new NetViewXPTZCommand();
        private AxNetViewX netView;

        public string ChineseName
        {
            get { return "NetViewX网络视频"; }
        }

        public IPTZCommand BrandPTZCommand
        {
            get { return ptzCommand; }
        }

        public bool StartView(WindowsFormsHost host, Models.Camera camera)
        {
            // Named with the cell number: a click on the video finds its cell by this name.
            netView = new AxNetViewX { Name = camera.CellNumber.ToString(), Dock = DockStyle.Fill };
            host.Child = netView;
            netView.ServerIP = camera.IPAddress;
            netView.ServerPort = camera.Port;
            netView.UserName = camera.UserName;
            netView.Password = camera.Password;
            netView.Channel = camera.Channel;
            return netView.StartView() != 0;
        }

        public bool StopView()
        {
            return netView != null && netView.StopView() != 0;
        }

        public bool PTZControl(int command)
        {
            // The command is cast to short for PTZCtrl, and 0 is passed as the parameter where no
            // preset number applies.
            return netView != null && netView.PTZCtrl((short)command, 0) != 0;
        }

        /// <summary>
        /// 预置点命令的参数为预置点编号
        /// </summary>
        public bool PTZPreset(int command, int presetIndex)
        {
            return netView != null && netView.PTZCtrl((short)command, presetIndex) != 0;
        }
    }

    public class NetViewXBrandFactory : CameraBrandFactory
    {
        public override ICameraBrand CreateCameraBrand()
        {
            return new NetViewXBrand();
        }
    }
}
