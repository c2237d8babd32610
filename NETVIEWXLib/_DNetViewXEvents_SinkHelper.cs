namespace NETVIEWXLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Receives the viewer control's COM events and forwards each one to the matching delegate
    /// field; an event whose delegate is null is dropped without error, so the control never sees a
    /// failure for an unhandled event.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _DNetViewXEvents_SinkHelper : _DNetViewXEvents
    {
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
        /// Holds the connection cookie for this sink; it starts at 0 and is the value needed later
        /// to disconnect the same sink from the control's connection point.
        /// </summary>
        public int m_dwCookie;
        
        public void UserChange(int a)
        {
            // Each event method reads its delegate field, tests it for null and then invokes it;
            // if another thread clears the field between the test and the call, the invocation can
            // throw, so handlers should be set and cleared on the thread that raises events.
            if (this.m_UserChangeDelegate != null)
            {
                this.m_UserChangeDelegate(a);
            }
        }
        
        public void TalkStatus(int a)
        {
            if (this.m_TalkStatusDelegate != null)
            {
                this.m_TalkStatusDelegate(a);
            }
        }
        
        /// <summary>
        /// This event carries no data, so a handler learns only that it fired.
        /// </summary>
        public void StringMsg()
        {
            if (this.m_StringMsgDelegate != null)
            {
                this.m_StringMsgDelegate();
            }
        }
        
        public void Alarm(int a, int b)
        {
            if (this.m_AlarmDelegate != null)
            {
                this.m_AlarmDelegate(a, b);
            }
        }
        
        public void ClickSel(string a, int b)
        {
            if (this.m_ClickSelDelegate != null)
            {
                this.m_ClickSelDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Arguments are passed straight through in the order received; nothing is validated here,
        /// so any range or null check belongs in the handler.
        /// </summary>
        public void SearchRet(string a, string b, string c, int d, string e)
        {
            if (this.m_SearchRetDelegate != null)
            {
                this.m_SearchRetDelegate(a, b, c, d, e);
            }
        }
        
        public void ExOutPutStatus(int a)
        {
            if (this.m_ExOutPutStatusDelegate != null)
            {
                this.m_ExOutPutStatusDelegate(a);
            }
        }
        
        public void TempNotify(string a)
        {
            if (this.m_TempNotifyDelegate != null)
            {
                this.m_TempNotifyDelegate(a);
            }
        }
        
        public void HumNotify(string a)
        {
            if (this.m_HumNotifyDelegate != null)
            {
                this.m_HumNotifyDelegate(a);
            }
        }
        
        public void ServerRecordStatus(int a)
        {
            if (this.m_ServerRecordStatusDelegate != null)
            {
                this.m_ServerRecordStatusDelegate(a);
            }
        }
        
        public void JPEGEvent(int a)
        {
            if (this.m_JPEGEventDelegate != null)
            {
                this.m_JPEGEventDelegate(a);
            }
        }
        
        public void LinkStatus(int a)
        {
            if (this.m_LinkStatusDelegate != null)
            {
                this.m_LinkStatusDelegate(a);
            }
        }
        
        /// <summary>
        /// The first argument is a short, unlike the int used by most other events, and the
        /// delegate must accept it with that width.
        /// </summary>
        public void RecordFileNotify(short a, string b, string c, int d)
        {
            if (this.m_RecordFileNotifyDelegate != null)
            {
                this.m_RecordFileNotifyDelegate(a, b, c, d);
            }
        }
        
        public void ClientRecordStatus(int a)
        {
            if (this.m_ClientRecordStatusDelegate != null)
            {
                this.m_ClientRecordStatusDelegate(a);
            }
        }
        
        /// <summary>
        /// The string is passed by reference through to the handler, so any value the handler
        /// assigns to it flows back to the caller of this method.
        /// </summary>
        public void JPEGData(ref string a, int b)
        {
            if (this.m_JPEGDataDelegate != null)
            {
                // Forwarding with ref rather than a copy is what lets a handler's change to the
                // string reach the control; passing it by value would silently discard that
                // change.
                this.m_JPEGDataDelegate(ref a, b);
            }
        }
        
        public void LButtonDblClk(string a, int b)
        {
            if (this.m_LButtonDblClkDelegate != null)
            {
                this.m_LButtonDblClkDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Mixed widths here: the first value is an int and the second a short, matching the
        /// delegate's signature.
        /// </summary>
        public void VideoMaskParam(int a, short b)
        {
            if (this.m_VideoMaskParamDelegate != null)
            {
                this.m_VideoMaskParamDelegate(a, b);
            }
        }
        
        public void DiskStatus(int a, int b)
        {
            if (this.m_DiskStatusDelegate != null)
            {
                this.m_DiskStatusDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Nine strings are forwarded positionally with nothing checked or trimmed, so an empty or
        /// null string from the control reaches the handler unchanged.
        /// </summary>
        public void SwitchScreenName(string a, string b, string c, string d, string e, string f, string g, string h, string i)
        {
            if (this.m_SwitchScreenNameDelegate != null)
            {
                this.m_SwitchScreenNameDelegate(a, b, c, d, e, f, g, h, i);
            }
        }
        
        /// <summary>
        /// Two of the twelve parameters are ref strings; a handler may replace either one and the
        /// new value flows back through this call, while the short parameters are one-way.
        /// </summary>
        public void ChannelOsd(short a, short b, short c, short d, short e, short f, ref string g, short h, short i, ref string j, short k, short l)
        {
            if (this.m_ChannelOsdDelegate != null)
            {
                // Argument order must match the delegate signature exactly, since all the short
                // parameters share one type and a swap would still compile.
                this.m_ChannelOsdDelegate(a, b, c, d, e, f, ref g, h, i, ref j, k, l);
            }
        }
        
        public void ChannelEncParam(short a, short b, short c, short d, short e, short f, short g, short h)
        {
            if (this.m_ChannelEncParamDelegate != null)
            {
                this.m_ChannelEncParamDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void ViParam(short a, short b, short c, short d)
        {
            if (this.m_ViParamDelegate != null)
            {
                this.m_ViParamDelegate(a, b, c, d);
            }
        }
        
        public void UseableWifi(string a)
        {
            if (this.m_UseableWifiDelegate != null)
            {
                this.m_UseableWifiDelegate(a);
            }
        }
        
        public void SerialReceiveString(string a)
        {
            if (this.m_SerialReceiveStringDelegate != null)
            {
                this.m_SerialReceiveStringDelegate(a);
            }
        }
        
        public void RButtonDown(string a, int b)
        {
            if (this.m_RButtonDownDelegate != null)
            {
                this.m_RButtonDownDelegate(a, b);
            }
        }
        
        public void RButtonUp(string a, int b)
        {
            if (this.m_RButtonUpDelegate != null)
            {
                this.m_RButtonUpDelegate(a, b);
            }
        }
        
        /// <summary>
        /// The flag comes in as a managed bool and is forwarded as is.
        /// </summary>
        public void AudioState(bool a)
        {
            if (this.m_AudioStateDelegate != null)
            {
                this.m_AudioStateDelegate(a);
            }
        }
        
        public void ConnectIPAddr(string a)
        {
            if (this.m_ConnectIPAddrDelegate != null)
            {
                this.m_ConnectIPAddrDelegate(a);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink; the host app sees the events
        /// only through the delegates assigned to the public fields.
        /// </summary>
        internal _DNetViewXEvents_SinkHelper()
        {
            // A zero cookie marks a sink not yet connected to the control.
            this.m_dwCookie = 0;
            // Every handler starts null, so until one is assigned each event raised by the control
            // is accepted and ignored.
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
