/*
 * Turns each callback on the NetViewX event interface into a .NET event on the owning AxNetViewX
 * wrapper. Each method packs its arguments into the matching event-args object and passes it to
 * the parent's RaiseOn method, with the parent as sender, so handlers see the wrapper control
 * rather than this object. The only state is the parent reference set in the constructor. JPEGData
 * and ChannelOsd also copy string fields back from the event-args after the handlers run, so a
 * handler can change values the caller passed by ref.
 */
using System;

namespace AxNETVIEWXLib
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM sees this object
    /// only through the _DNetViewXEvents interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxNetViewXEventMulticaster : NETVIEWXLib._DNetViewXEvents
    {
        /// <summary>
        /// Every callback uses this reference without a null check, so it must be set before any
        /// event is delivered; a null parent gives a NullReferenceException on the first callback.
        /// </summary>
        private AxNetViewX parent;

        /// <summary>
        /// Holds the wrapper control so that each callback can raise its event on it; nothing here
        /// subscribes to the control's events.
        /// </summary>
        public AxNetViewXEventMulticaster(AxNetViewX parent)
        {
            this.parent = parent;
        }

        #region _DNetViewXEvents Members
        /// <summary>
        /// Same pattern as the other callbacks: the raw argument goes into a typed event-args
        /// object, and the parent raises it with itself as sender.
        /// </summary>
        public virtual void UserChange(int usernum)
        {
            _DNetViewXEvents_UserChangeEvent e = new _DNetViewXEvents_UserChangeEvent(usernum);
            parent.RaiseOnUserChange(parent, e);

        }

        public virtual void TalkStatus(int status)
        {
            _DNetViewXEvents_TalkStatusEvent e = new _DNetViewXEvents_TalkStatusEvent(status);
            parent.RaiseOnTalkStatus(parent, e);

        }

        /// <summary>
        /// This callback has no arguments, so a plain EventArgs is raised and handlers get no data
        /// from it.
        /// </summary>
        public virtual void StringMsg()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnStringMsg(parent, e);

        }

        public virtual void Alarm(int type, int channel)
        {
            _DNetViewXEvents_AlarmEvent e = new _DNetViewXEvents_AlarmEvent(type,channel);
            parent.RaiseOnAlarm(parent, e);

        }

        public virtual void ClickSel(string url, int channel)
        {
            _DNetViewXEvents_ClickSelEvent e = new _DNetViewXEvents_ClickSelEvent(url,channel);
            parent.RaiseOnClickSel(parent, e);

        }

        /// <summary>
        /// The date, time and file name reach handlers as the same strings passed in, without
        /// parsing, so any format check falls to the handler.
        /// </summary>
        public virtual void SearchRet(string url, string date, string time, int length, string filename)
        {
            _DNetViewXEvents_SearchRetEvent e = new _DNetViewXEvents_SearchRetEvent(url,date,time,length,filename);
            parent.RaiseOnSearchRet(parent, e);

        }

        public virtual void ExOutPutStatus(int status)
        {
            _DNetViewXEvents_ExOutPutStatusEvent e = new _DNetViewXEvents_ExOutPutStatusEvent(status);
            parent.RaiseOnExOutPutStatus(parent, e);

        }

        public virtual void TempNotify(string temp)
        {
            _DNetViewXEvents_TempNotifyEvent e = new _DNetViewXEvents_TempNotifyEvent(temp);
            parent.RaiseOnTempNotify(parent, e);

        }

        public virtual void HumNotify(string hum)
        {
            _DNetViewXEvents_HumNotifyEvent e = new _DNetViewXEvents_HumNotifyEvent(hum);
            parent.RaiseOnHumNotify(parent, e);

        }

        public virtual void ServerRecordStatus(int status)
        {
            _DNetViewXEvents_ServerRecordStatusEvent e = new _DNetViewXEvents_ServerRecordStatusEvent(status);
            parent.RaiseOnServerRecordStatus(parent, e);

        }

        public virtual void JPEGEvent(int status)
        {
            _DNetViewXEvents_JPEGEventEvent e = new _DNetViewXEvents_JPEGEventEvent(status);
            parent.RaiseOnJPEGEvent(parent, e);

        }

        public virtual void LinkStatus(int status)
        {
            _DNetViewXEvents_LinkStatusEvent e = new _DNetViewXEvents_LinkStatusEvent(status);
            parent.RaiseOnLinkStatus(parent, e);
        }

        /// <summary>
        /// The channel stays a short here, unlike the int channel in Alarm, ClickSel and the mouse
        /// callbacks.
        /// </summary>
        public virtual void RecordFileNotify(short channel, string filetime, string filename, int filesize)
        {
            _DNetViewXEvents_RecordFileNotifyEvent e = new _DNetViewXEvents_RecordFileNotifyEvent(channel,filetime,filename,filesize);
            parent.RaiseOnRecordFileNotify(parent, e);

        }

        public virtual void ClientRecordStatus(int status)
        {
            _DNetViewXEvents_ClientRecordStatusEvent e = new _DNetViewXEvents_ClientRecordStatusEvent(status);
            parent.RaiseOnClientRecordStatus(parent, e);

        }

        /// <summary>
        /// pbuff is passed by ref so handlers can replace the buffer string through e.pbuff.
        /// </summary>
        public virtual void JPEGData(ref  string pbuff, int  size)
        {
            _DNetViewXEvents_JPEGDataEvent e = new _DNetViewXEvents_JPEGDataEvent(pbuff,size);
            parent.RaiseOnJPEGData(parent, e);
            // This copy-back must come after the raise; done earlier, the caller would get the old
            // string and a handler's change would be lost. If no handler changes e.pbuff, the
            // caller gets back the string it passed in.
            pbuff = e.pbuff;
        }

        public virtual void LButtonDblClk(string url, int channel)
        {
            _DNetViewXEvents_LButtonDblClkEvent e = new _DNetViewXEvents_LButtonDblClkEvent(url,channel);
            parent.RaiseOnLButtonDblClk(parent, e);

        }

        public virtual void VideoMaskParam(int bmask, short areas)
        {
            _DNetViewXEvents_VideoMaskParamEvent e = new _DNetViewXEvents_VideoMaskParamEvent(bmask,areas);
            parent.RaiseOnVideoMaskParam(parent, e);

        }

        public virtual void DiskStatus(int disk1status, int disk2status)
        {
            _DNetViewXEvents_DiskStatusEvent e = new _DNetViewXEvents_DiskStatusEvent(disk1status,disk2status);
            parent.RaiseOnDiskStatus(parent, e);

        }

        /// <summary>
        /// All nine names go into one event-args object, so a handler gets every screen name in a
        /// single event.
        /// </summary>
        public virtual void SwitchScreenName(string name1, string name2, string name3, string name4, string name5, string name6, string name7, string name8, string name9)
        {
            _DNetViewXEvents_SwitchScreenNameEvent e = new _DNetViewXEvents_SwitchScreenNameEvent(name1,name2,name3,name4,name5,name6,name7,name8,name9);
            parent.RaiseOnSwitchScreenName(parent, e);

        }

        /// <summary>
        /// Only the two title strings are by ref; positions, indexes and the other fields are
        /// one-way input to handlers.
        /// </summary>
        public virtual void ChannelOsd(short timeindex,  short timex, short timey, 
            short bitrateindex, short bitratex, short bitratey, 
            ref string title1str, short title1x, short title1y,  
            ref string title2str, short title2x, short title2y)
        {
            _DNetViewXEvents_ChannelOsdEvent e = new _DNetViewXEvents_ChannelOsdEvent(
                timeindex,timex,timey,bitrateindex,bitratex,bitratey,title1str,title1x,title1y,title2str,title2x,title2y);
            parent.RaiseOnChannelOsd(parent, e);
            // Both titles are read back after the raise, so a handler can change either OSD title.
            // For example, a handler that sets e.title2str changes title2str for the caller, while
            // title1str comes back as it was passed in.
            title1str = e.title1str;
            title2str = e.title2str;
        }

        public virtual void ChannelEncParam(short encodetype, short bitratetype, short maxbitrate, short maxqueue,
         short minqueue, short framerate, short streamtype, short iinterval)
        {
            // The arguments go in the same order as the callback's parameters, so the
            // constructor's parameter order must keep matching them.
            _DNetViewXEvents_ChannelEncParamEvent e = new _DNetViewXEvents_ChannelEncParamEvent(
                encodetype,bitratetype,maxbitrate,maxqueue,minqueue,framerate,streamtype,iinterval);
            parent.RaiseOnChannelEncParam(parent, e);

        }

        public virtual void ViParam(short bri, short con, short sat, short hue)
        {
            _DNetViewXEvents_ViParamEvent e = new _DNetViewXEvents_ViParamEvent(bri,con,sat,hue);
            parent.RaiseOnViParam(parent, e);

        }

        public virtual void UseableWifi(string m_strResult)
        {
            _DNetViewXEvents_UseableWifiEvent e = new _DNetViewXEvents_UseableWifiEvent(m_strResult);
            parent.RaiseOnUseableWifi(parent, e);

        }

        public virtual void SerialReceiveString(string strReceive)
        {
            _DNetViewXEvents_SerialReceiveStringEvent e = new _DNetViewXEvents_SerialReceiveStringEvent(strReceive);
            parent.RaiseOnSerialReceiveString(parent, e);

        }

        /// <summary>
        /// RButtonDown and RButtonUp come as separate callbacks; a handler that pairs a press with
        /// its release must keep that state itself.
        /// </summary>
        public virtual void RButtonDown(string url, int channel)
        {
            _DNetViewXEvents_RButtonDownEvent e = new _DNetViewXEvents_RButtonDownEvent(url, channel);
            parent.RaiseOnRButtonDown(parent, e);
        }
        public virtual void RButtonUp(string url, int channel)
        {
            _DNetViewXEvents_RButtonUpEvent e = new _DNetViewXEvents_RButtonUpEvent(url, channel);
            parent.RaiseOnRButtonUp(parent, e);
        }
        /// <summary>
        /// The boolean is passed through as it is; whether audio is open is left to the handler to
        /// read from the event-args.
        /// </summary>
        public virtual void AudioState(bool bAudioOpen)
        {
            _DNetViewXEvents_AudioStateEvent e = new _DNetViewXEvents_AudioStateEvent(bAudioOpen);
            parent.RaiseOnAudioState(parent, e);
        }
        /// <summary>
        /// The address string is passed on without parsing or validation.
        /// </summary>
        public virtual void ConnectIPAddr(string ip)
        {
            _DNetViewXEvents_ConnectIPAddrEvent e = new _DNetViewXEvents_ConnectIPAddrEvent(ip);
            parent.RaiseOnConnectIPAddr(parent, e);
        }

        #endregion

    }
   
}
