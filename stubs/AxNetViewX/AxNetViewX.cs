// Stands in for AxNETVIEWXLib.AxNetViewX, the Windows Forms wrapper (an AxHost) of the NetViewX
// video ActiveX control (NETVIEWXLib.NetViewXClass). This is a device, not rebuilt: no COM and no
// video. The control keeps the connection it is given, shows it as text while viewing, and takes
// the calls the camera brand makes. It is compiled into AxNETVIEWXLib (AxNETVIEWXLib.csproj),
// since the event multicaster there and this control use each other.
using System.Windows.Forms;

namespace AxNETVIEWXLib
{
    /// <summary>
    /// Derives from Control, so no ActiveX control is created and the properties below are plain
    /// values that can be set before a handle exists; a generated AxHost wrapper throws
    /// InvalidActiveXStateException on property access while its ActiveX control is not created.
    /// </summary>
    public class AxNetViewX : Control
    {
        public string ServerIP { get; set; }

        public int ServerPort { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int Channel { get; set; }

        /// <summary>
        /// True between a successful StartView and StopView.
        /// </summary>
        public bool IsViewing { get; private set; }

        /// <summary>
        /// 1 when viewing starts, 0 when no server address is set.
        /// </summary>
        public int StartView()
        {
            IsViewing = !string.IsNullOrEmpty(ServerIP);
            Text = IsViewing ? string.Format("{0}:{1} [{2}]", ServerIP, ServerPort, Channel) : "";
            Invalidate();
            return IsViewing ? 1 : 0;
        }

        public int StopView()
        {
            IsViewing = false;
            Text = "";
            Invalidate();
            return 1;
        }

        /// <summary>
        /// 1 while viewing (the command is taken), else 0.
        /// </summary>
        public short PTZCtrl(short type, int param)
        {
            if (!IsViewing)
                return 0;
            return 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }

        public event _DNetViewXEvents_UserChangeEventHandler OnUserChange;
        public event _DNetViewXEvents_TalkStatusEventHandler OnTalkStatus;
        public event System.EventHandler OnStringMsg;
        public event _DNetViewXEvents_AlarmEventHandler OnAlarm;
        public event _DNetViewXEvents_ClickSelEventHandler OnClickSel;
        public event _DNetViewXEvents_SearchRetEventHandler OnSearchRet;
        public event _DNetViewXEvents_ExOutPutStatusEventHandler OnExOutPutStatus;
        public event _DNetViewXEvents_TempNotifyEventHandler OnTempNotify;
        public event _DNetViewXEvents_HumNotifyEventHandler OnHumNotify;
        public event _DNetViewXEvents_ServerRecordStatusEventHandler OnServerRecordStatus;
        public event _DNetViewXEvents_JPEGEventEventHandler OnJPEGEvent;
        public event _DNetViewXEvents_LinkStatusEventHandler OnLinkStatus;
        public event _DNetViewXEvents_RecordFileNotifyEventHandler OnRecordFileNotify;
        public event _DNetViewXEvents_ClientRecordStatusEventHandler OnClientRecordStatus;
        public event _DNetViewXEvents_JPEGDataEventHandler OnJPEGData;
        public event _DNetViewXEvents_LButtonDblClkEventHandler OnLButtonDblClk;
        public event _DNetViewXEvents_VideoMaskParamEventHandler OnVideoMaskParam;
        public event _DNetViewXEvents_DiskStatusEventHandler OnDiskStatus;
        public event _DNetViewXEvents_SwitchScreenNameEventHandler OnSwitchScreenName;
        public event _DNetViewXEvents_ChannelOsdEventHandler OnChannelOsd;
        public event _DNetViewXEvents_ChannelEncParamEventHandler OnChannelEncParam;
        public event _DNetViewXEvents_ViParamEventHandler OnViParam;
        public event _DNetViewXEvents_UseableWifiEventHandler OnUseableWifi;
        public event _DNetViewXEvents_SerialReceiveStringEventHandler OnSerialReceiveString;
        public event _DNetViewXEvents_RButtonDownEventHandler OnRButtonDown;
        public event _DNetViewXEvents_RButtonUpEventHandler OnRButtonUp;
        public event _DNetViewXEvents_AudioStateEventHandler OnAudioState;
        public event _DNetViewXEvents_ConnectIPAddrEventHandler OnConnectIPAddr;

        internal void RaiseOnUserChange(object sender, _DNetViewXEvents_UserChangeEvent e) => OnUserChange?.Invoke(sender, e);
        internal void RaiseOnTalkStatus(object sender, _DNetViewXEvents_TalkStatusEvent e) => OnTalkStatus?.Invoke(sender, e);
        internal void RaiseOnStringMsg(object sender, System.EventArgs e) => OnStringMsg?.Invoke(sender, e);
        internal void RaiseOnAlarm(object sender, _DNetViewXEvents_AlarmEvent e) => OnAlarm?.Invoke(sender, e);
        internal void RaiseOnClickSel(object sender, _DNetViewXEvents_ClickSelEvent e) => OnClickSel?.Invoke(sender, e);
        internal void RaiseOnSearchRet(object sender, _DNetViewXEvents_SearchRetEvent e) => OnSearchRet?.Invoke(sender, e);
        internal void RaiseOnExOutPutStatus(object sender, _DNetViewXEvents_ExOutPutStatusEvent e) => OnExOutPutStatus?.Invoke(sender, e);
        internal void RaiseOnTempNotify(object sender, _DNetViewXEvents_TempNotifyEvent e) => OnTempNotify?.Invoke(sender, e);
        internal void RaiseOnHumNotify(object sender, _DNetViewXEvents_HumNotifyEvent e) => OnHumNotify?.Invoke(sender, e);
        internal void RaiseOnServerRecordStatus(object sender, _DNetViewXEvents_ServerRecordStatusEvent e) => OnServerRecordStatus?.Invoke(sender, e);
        internal void RaiseOnJPEGEvent(object sender, _DNetViewXEvents_JPEGEventEvent e) => OnJPEGEvent?.Invoke(sender, e);
        internal void RaiseOnLinkStatus(object sender, _DNetViewXEvents_LinkStatusEvent e) => OnLinkStatus?.Invoke(sender, e);
        internal void RaiseOnRecordFileNotify(object sender, _DNetViewXEvents_RecordFileNotifyEvent e) => OnRecordFileNotify?.Invoke(sender, e);
        internal void RaiseOnClientRecordStatus(object sender, _DNetViewXEvents_ClientRecordStatusEvent e) => OnClientRecordStatus?.Invoke(sender, e);
        internal void RaiseOnJPEGData(object sender, _DNetViewXEvents_JPEGDataEvent e) => OnJPEGData?.Invoke(sender, e);
        internal void RaiseOnLButtonDblClk(object sender, _DNetViewXEvents_LButtonDblClkEvent e) => OnLButtonDblClk?.Invoke(sender, e);
        internal void RaiseOnVideoMaskParam(object sender, _DNetViewXEvents_VideoMaskParamEvent e) => OnVideoMaskParam?.Invoke(sender, e);
        internal void RaiseOnDiskStatus(object sender, _DNetViewXEvents_DiskStatusEvent e) => OnDiskStatus?.Invoke(sender, e);
        internal void RaiseOnSwitchScreenName(object sender, _DNetViewXEvents_SwitchScreenNameEvent e) => OnSwitchScreenName?.Invoke(sender, e);
        internal void RaiseOnChannelOsd(object sender, _DNetViewXEvents_ChannelOsdEvent e) => OnChannelOsd?.Invoke(sender, e);
        internal void RaiseOnChannelEncParam(object sender, _DNetViewXEvents_ChannelEncParamEvent e) => OnChannelEncParam?.Invoke(sender, e);
        internal void RaiseOnViParam(object sender, _DNetViewXEvents_ViParamEvent e) => OnViParam?.Invoke(sender, e);
        internal void RaiseOnUseableWifi(object sender, _DNetViewXEvents_UseableWifiEvent e) => OnUseableWifi?.Invoke(sender, e);
        internal void RaiseOnSerialReceiveString(object sender, _DNetViewXEvents_SerialReceiveStringEvent e) => OnSerialReceiveString?.Invoke(sender, e);
        internal void RaiseOnRButtonDown(object sender, _DNetViewXEvents_RButtonDownEvent e) => OnRButtonDown?.Invoke(sender, e);
        internal void RaiseOnRButtonUp(object sender, _DNetViewXEvents_RButtonUpEvent e) => OnRButtonUp?.Invoke(sender, e);
        internal void RaiseOnAudioState(object sender, _DNetViewXEvents_AudioStateEvent e) => OnAudioState?.Invoke(sender, e);
        internal void RaiseOnConnectIPAddr(object sender, _DNetViewXEvents_ConnectIPAddrEvent e) => OnConnectIPAddr?.Invoke(sender, e);
    }
}
