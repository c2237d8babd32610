/*
 * Forwards notifications that arrive through the _DNetViewXEvents interface to managed delegates.
 * Each interface method in the sealed class checks whether its matching public delegate field is
 * set. If it is, the method calls that delegate with the same arguments in the same order; if not,
 * it returns and does nothing. The object's only state is those delegate fields and an int cookie.
 * The internal constructor sets them to null and 0, so nothing is forwarded until a handler is
 * assigned. Strings passed by ref travel both ways, so a handler's changes reach the caller.
 */
namespace NETVIEWXLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// FHidden marks the type as hidden in any type library that describes it.
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM callers
    /// reach this object only through the interfaces it implements, here _DNetViewXEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _DNetViewXEvents_SinkHelper : _DNetViewXEvents
    {
        /// <summary>
        /// Each field holds the handler that one interface method forwards to. Because they are
        /// plain public fields, assigning one replaces any earlier handler, while += combines
        /// handlers into a multicast delegate whose targets run in the order they were added. If
        /// one of those handlers throws, the later ones do not run and the exception leaves the
        /// sink method.
        /// </summary>
        public _DNetViewXEvents_UserChangeEventHandler m_UserChangeDelegate;
        public _DNetViewXEvents_TalkStatusEventHandler m_TalkStatusDelegate;
        public _DNetViewXEvents_StringMsgEventHandler m_StringMsgDelegate;
        public _DNetViewXEvents_AlarmEventHandler m_AlarmDelegate;
        public _DNetViewXEvents_ClickSelEventHandler m_ClickSelDelegate;
        public _DNetViewXEvents_SearchRetEventHandler m_SearchRetDelegate;
        public _DNetViewXEvents_ExOutPutStatusEventHandler m_ExOutPutStatusDelegate;
        public _DNetViewXEvents_TempNotifyEventHandler m_TempNotifyDelegate;
        public _DNetViewXEvents_HumNotifyEventHandler m_HumNotifyDelegate;
        public _DNetViewXEvents_ServerRecordStatusEventHandler m_ServerRecordStatusDelegate;
        public _DNetViewXEvents_JPEGEventEventHandler m_JPEGEventDelegate;
        public _DNetViewXEvents_LinkStatusEventHandler m_LinkStatusDelegate;
        public _DNetViewXEvents_RecordFileNotifyEventHandler m_RecordFileNotifyDelegate;
        public _DNetViewXEvents_ClientRecordStatusEventHandler m_ClientRecordStatusDelegate;
        public _DNetViewXEvents_JPEGDataEventHandler m_JPEGDataDelegate;
        public _DNetViewXEvents_LButtonDblClkEventHandler m_LButtonDblClkDelegate;
        public _DNetViewXEvents_VideoMaskParamEventHandler m_VideoMaskParamDelegate;
        public _DNetViewXEvents_DiskStatusEventHandler m_DiskStatusDelegate;
        public _DNetViewXEvents_SwitchScreenNameEventHandler m_SwitchScreenNameDelegate;
        public _DNetViewXEvents_ChannelOsdEventHandler m_ChannelOsdDelegate;
        public _DNetViewXEvents_ChannelEncParamEventHandler m_ChannelEncParamDelegate;
        public _DNetViewXEvents_ViParamEventHandler m_ViParamDelegate;
        public _DNetViewXEvents_UseableWifiEventHandler m_UseableWifiDelegate;
        public _DNetViewXEvents_SerialReceiveStringEventHandler m_SerialReceiveStringDelegate;
        public _DNetViewXEvents_RButtonDownEventHandler m_RButtonDownDelegate;
        public _DNetViewXEvents_RButtonUpEventHandler m_RButtonUpDelegate;
        public _DNetViewXEvents_AudioStateEventHandler m_AudioStateDelegate;
        public _DNetViewXEvents_ConnectIPAddrEventHandler m_ConnectIPAddrDelegate;
        /// <summary>
        /// The constructor sets this int to 0, and no method here reads or changes it, so its
        /// meaning is set by whichever code keeps this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The null check drops a notification that has no subscriber instead of raising
        /// NullReferenceException, and every method below has the same shape.
        /// </summary>
        public void UserChange(int usernum)
        {
            if (this.m_UserChangeDelegate != null)
            {
                this.m_UserChangeDelegate(usernum);
            }
        }
        
        public void TalkStatus(int status)
        {
            if (this.m_TalkStatusDelegate != null)
            {
                this.m_TalkStatusDelegate(status);
            }
        }
        
        /// <summary>
        /// This notification carries no arguments, so a handler learns only that it happened.
        /// </summary>
        public void StringMsg()
        {
            if (this.m_StringMsgDelegate != null)
            {
                this.m_StringMsgDelegate();
            }
        }
        
        /// <summary>
        /// For example, Alarm(2, 5) with no handler returns at once. With a handler set, that
        /// handler receives type 2 and channel 5 unchanged, and neither value is range-checked.
        /// </summary>
        public void Alarm(int type, int channel)
        {
            if (this.m_AlarmDelegate != null)
            {
                this.m_AlarmDelegate(type, channel);
            }
        }
        
        public void ClickSel(string url, int channel)
        {
            if (this.m_ClickSelDelegate != null)
            {
                this.m_ClickSelDelegate(url, channel);
            }
        }
        
        /// <summary>
        /// All five values pass through untouched, including a null or empty string, so any parsing
        /// of date, time or length is left to the handler.
        /// </summary>
        public void SearchRet(string url, string date, string time, int length, string filename)
        {
            if (this.m_SearchRetDelegate != null)
            {
                this.m_SearchRetDelegate(url, date, time, length, filename);
            }
        }
        
        public void ExOutPutStatus(int status)
        {
            if (this.m_ExOutPutStatusDelegate != null)
            {
                this.m_ExOutPutStatusDelegate(status);
            }
        }
        
        public void TempNotify(string temp)
        {
            if (this.m_TempNotifyDelegate != null)
            {
                this.m_TempNotifyDelegate(temp);
            }
        }
        
        public void HumNotify(string hum)
        {
            if (this.m_HumNotifyDelegate != null)
            {
                this.m_HumNotifyDelegate(hum);
            }
        }
        
        public void ServerRecordStatus(int status)
        {
            if (this.m_ServerRecordStatusDelegate != null)
            {
                this.m_ServerRecordStatusDelegate(status);
            }
        }
        
        public void JPEGEvent(int status)
        {
            if (this.m_JPEGEventDelegate != null)
            {
                this.m_JPEGEventDelegate(status);
            }
        }
        
        public void LinkStatus(int status)
        {
            if (this.m_LinkStatusDelegate != null)
            {
                this.m_LinkStatusDelegate(status);
            }
        }
        
        /// <summary>
        /// The channel arrives here as a short, unlike the int channels of ClickSel and the mouse
        /// methods, and it is passed on without widening.
        /// </summary>
        public void RecordFileNotify(short channel, string filetime, string filename, int filesize)
        {
            if (this.m_RecordFileNotifyDelegate != null)
            {
                this.m_RecordFileNotifyDelegate(channel, filetime, filename, filesize);
            }
        }
        
        public void ClientRecordStatus(int status)
        {
            if (this.m_ClientRecordStatusDelegate != null)
            {
                this.m_ClientRecordStatusDelegate(status);
            }
        }
        
        /// <summary>
        /// pbuff is passed by ref, so if the handler assigns a new string, the caller of JPEGData
        /// sees it after return. With no handler, the caller's string stays as it was. size is
        /// forwarded as given and is not checked against the string's length.
        /// </summary>
        public void JPEGData(ref string pbuff, int size)
        {
            if (this.m_JPEGDataDelegate != null)
            {
                this.m_JPEGDataDelegate(ref pbuff, size);
            }
        }
        
        public void LButtonDblClk(string url, int channel)
        {
            if (this.m_LButtonDblClkDelegate != null)
            {
                this.m_LButtonDblClkDelegate(url, channel);
            }
        }
        
        public void VideoMaskParam(int bmask, short areas)
        {
            if (this.m_VideoMaskParamDelegate != null)
            {
                this.m_VideoMaskParamDelegate(bmask, areas);
            }
        }
        
        public void DiskStatus(int disk1status, int disk2status)
        {
            if (this.m_DiskStatusDelegate != null)
            {
                this.m_DiskStatusDelegate(disk1status, disk2status);
            }
        }
        
        /// <summary>
        /// The nine names are forwarded by position, name1 through name9, so a handler must keep
        /// the same order.
        /// </summary>
        public void SwitchScreenName(string name1, string name2, string name3, string name4, string name5, string name6, string name7, string name8, string name9)
        {
            if (this.m_SwitchScreenNameDelegate != null)
            {
                this.m_SwitchScreenNameDelegate(name1, name2, name3, name4, name5, name6, name7, name8, name9);
            }
        }
        
        /// <summary>
        /// Of the twelve arguments, only title1str and title2str are by ref, so they are the only
        /// values a handler can change for the caller; the shorts are copies.
        /// </summary>
        public void ChannelOsd(short timeindex, short timex, short timey, short bitrateindex, short bitratex, short bitratey, ref string title1str, short title1x, short title1y, ref string title2str, short title2x, short title2y)
        {
            if (this.m_ChannelOsdDelegate != null)
            {
                this.m_ChannelOsdDelegate(timeindex, timex, timey, bitrateindex, bitratex, bitratey, ref title1str, title1x, title1y, ref title2str, title2x, title2y);
            }
        }
        
        /// <summary>
        /// The eight shorts are forwarded in declaration order, and none is checked or converted
        /// here.
        /// </summary>
        public void ChannelEncParam(short encodetype, short bitratetype, short maxbitrate, short maxqueue, short minqueue, short framerate, short streamtype, short iinterval)
        {
            if (this.m_ChannelEncParamDelegate != null)
            {
                this.m_ChannelEncParamDelegate(encodetype, bitratetype, maxbitrate, maxqueue, minqueue, framerate, streamtype, iinterval);
            }
        }
        
        public void ViParam(short bri, short con, short sat, short Hue)
        {
            if (this.m_ViParamDelegate != null)
            {
                this.m_ViParamDelegate(bri, con, sat, Hue);
            }
        }
        
        public void UseableWifi(string m_strResult)
        {
            if (this.m_UseableWifiDelegate != null)
            {
                this.m_UseableWifiDelegate(m_strResult);
            }
        }
        
        public void SerialReceiveString(string strReceive)
        {
            if (this.m_SerialReceiveStringDelegate != null)
            {
                this.m_SerialReceiveStringDelegate(strReceive);
            }
        }
        
        public void RButtonDown(string url, int channel)
        {
            if (this.m_RButtonDownDelegate != null)
            {
                this.m_RButtonDownDelegate(url, channel);
            }
        }
        
        public void RButtonUp(string url, int channel)
        {
            if (this.m_RButtonUpDelegate != null)
            {
                this.m_RButtonUpDelegate(url, channel);
            }
        }
        
        public void AudioState(bool bAudioOpen)
        {
            if (this.m_AudioStateDelegate != null)
            {
                this.m_AudioStateDelegate(bAudioOpen);
            }
        }
        
        public void ConnectIPAddr(string ip)
        {
            if (this.m_ConnectIPAddrDelegate != null)
            {
                this.m_ConnectIPAddrDelegate(ip);
            }
        }
        
        /// <summary>
        /// Because the constructor is internal, only code in the same assembly can create a sink
        /// and then fill in the delegate fields it needs.
        /// </summary>
        internal _DNetViewXEvents_SinkHelper()
        {
            // Starting every handler at null means each interface method hits its early return
            // until its own field is assigned, so handlers can be attached one event at a time.
            this.m_dwCookie = 0;
            this.m_UserChangeDelegate = null;
            this.m_TalkStatusDelegate = null;
            this.m_StringMsgDelegate = null;
            this.m_AlarmDelegate = null;
            this.m_ClickSelDelegate = null;
            this.m_SearchRetDelegate = null;
            this.m_ExOutPutStatusDelegate = null;
            this.m_TempNotifyDelegate = null;
            this.m_HumNotifyDelegate = null;
            this.m_ServerRecordStatusDelegate = null;
            this.m_JPEGEventDelegate = null;
            this.m_LinkStatusDelegate = null;
            this.m_RecordFileNotifyDelegate = null;
            this.m_ClientRecordStatusDelegate = null;
            this.m_JPEGDataDelegate = null;
            this.m_LButtonDblClkDelegate = null;
            this.m_VideoMaskParamDelegate = null;
            this.m_DiskStatusDelegate = null;
            this.m_SwitchScreenNameDelegate = null;
            this.m_ChannelOsdDelegate = null;
            this.m_ChannelEncParamDelegate = null;
            this.m_ViParamDelegate = null;
            this.m_UseableWifiDelegate = null;
            this.m_SerialReceiveStringDelegate = null;
            this.m_RButtonDownDelegate = null;
            this.m_RButtonUpDelegate = null;
            this.m_AudioStateDelegate = null;
            this.m_ConnectIPAddrDelegate = null;
        }
    }
}
