/*
 * Declares how .NET sees the dispatch event interface of a COM control, followed by one delegate
 * type per event. The control raises an event by calling IDispatch::Invoke on a connected sink
 * with one of the DISPIDs 1 to 28 declared below. The interop layer then turns the VARIANT
 * arguments into the managed parameter types shown. Each delegate after the interface repeats one
 * method's parameter list exactly, including BSTR marshaling and ref parameters, so a handler of
 * that delegate type accepts the same arguments the dispatch call carries. The file keeps no
 * state; the only contract is that GUID, DISPIDs, parameter order and types stay identical to the
 * control's type library.
 */
namespace NETVIEWXLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// The GUID must equal the event interface ID in the control's type library, or a connection
    /// point will refuse the sink. ComImport marks the interface as defined by COM rather than by
    /// this assembly. InterfaceIsIDispatch means calls arrive through Invoke and are matched by
    /// DISPID, not by vtable slot, so the order of the methods below does not matter but each
    /// DispId value does.
    /// </summary>
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    [GuidAttribute("28201816-E414-4880-9667-A5D30D09A2BA")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DNetViewXEvents {
        
        /// <summary>
        /// DISPID 1. The int parameter is a 32-bit VT_I4 value; its meaning comes from the control,
        /// not from this declaration.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserChange(int usernum);
        
        /// <summary>
        /// DISPID 2. The status code arrives as a raw int, and no enum constrains it here.
        /// </summary>
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TalkStatus(int status);
        
        /// <summary>
        /// DISPID 3 carries no arguments, so a handler learns only that the event fired.
        /// </summary>
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void StringMsg();
        
        /// <summary>
        /// Dispatch arguments are positional, so type must stay first and channel second; swapping
        /// them would silently exchange the two values.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Alarm(int type, int channel);
        
        /// <summary>
        /// A BSTR argument becomes a managed string, and a null BSTR from the control arrives as
        /// null rather than as an empty string.
        /// </summary>
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ClickSel([MarshalAs(UnmanagedType.BStr)] string url, int channel);
        
        /// <summary>
        /// Date and time come as separate strings, not as a DateTime, so any parsing falls to the
        /// handler. length is a 32-bit int, limited to about 2.1 billion.
        /// </summary>
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SearchRet([MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] string date, [MarshalAs(UnmanagedType.BStr)] string time, int length, [MarshalAs(UnmanagedType.BStr)] string filename);
        
        /// <summary>
        /// DISPID 7. Another status event delivered as a raw int.
        /// </summary>
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ExOutPutStatus(int status);
        
        /// <summary>
        /// The reading arrives as text rather than as a number, so the handler must parse it.
        /// </summary>
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TempNotify([MarshalAs(UnmanagedType.BStr)] string temp);
        
        /// <summary>
        /// Delivered as a string, like TempNotify.
        /// </summary>
        [DispIdAttribute(9)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void HumNotify([MarshalAs(UnmanagedType.BStr)] string hum);
        
        /// <summary>
        /// DISPID 10. A raw int status code.
        /// </summary>
        [DispIdAttribute(10)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ServerRecordStatus(int status);
        
        /// <summary>
        /// DISPID 11. An int status only; the data itself arrives through JPEGData, DISPID 15.
        /// </summary>
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void JPEGEvent(int status);
        
        /// <summary>
        /// DISPID 12. A raw int status code.
        /// </summary>
        [DispIdAttribute(12)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LinkStatus(int status);
        
        /// <summary>
        /// Here channel is a 16-bit short, not the int used by Alarm and ClickSel, so values
        /// outside -32768 to 32767 cannot be carried. filesize is a 32-bit int.
        /// </summary>
        [DispIdAttribute(13)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RecordFileNotify(short channel, [MarshalAs(UnmanagedType.BStr)] string filetime, [MarshalAs(UnmanagedType.BStr)] string filename, int filesize);
        
        /// <summary>
        /// DISPID 14. A raw int status code.
        /// </summary>
        [DispIdAttribute(14)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ClientRecordStatus(int status);
        
        /// <summary>
        /// pbuff is passed by reference, so a handler may assign a new string that is marshaled
        /// back to the caller. size travels as a separate int, and nothing here ties it to the
        /// string's length.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void JPEGData([MarshalAs(UnmanagedType.BStr)] ref string pbuff, int size);
        
        /// <summary>
        /// Same shape as ClickSel (url, then channel) but with its own DISPID 16; the two must not
        /// be merged.
        /// </summary>
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LButtonDblClk([MarshalAs(UnmanagedType.BStr)] string url, int channel);
        
        /// <summary>
        /// Mixes a 32-bit int with a 16-bit short; the parameter types must match the type library
        /// exactly or argument conversion fails.
        /// </summary>
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void VideoMaskParam(int bmask, short areas);
        
        /// <summary>
        /// Two independent int statuses, in the fixed order disk1 then disk2.
        /// </summary>
        [DispIdAttribute(18)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DiskStatus(int disk1status, int disk2status);
        
        /// <summary>
        /// Exactly nine positional BSTR parameters. Any of them may arrive null, and adding or
        /// removing one breaks the match with the control's signature.
        /// </summary>
        [DispIdAttribute(19)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SwitchScreenName([MarshalAs(UnmanagedType.BStr)] string name1, [MarshalAs(UnmanagedType.BStr)] string name2, [MarshalAs(UnmanagedType.BStr)] string name3, [MarshalAs(UnmanagedType.BStr)] string name4, [MarshalAs(UnmanagedType.BStr)] string name5, [MarshalAs(UnmanagedType.BStr)] string name6, [MarshalAs(UnmanagedType.BStr)] string name7, [MarshalAs(UnmanagedType.BStr)] string name8, [MarshalAs(UnmanagedType.BStr)] string name9);
        
        /// <summary>
        /// Twelve positional parameters: six shorts, then two groups of a ref string with its two
        /// shorts. Both title strings are by reference and can be replaced by the handler. Every
        /// other value is 16 bits wide.
        /// </summary>
        [DispIdAttribute(20)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ChannelOsd(short timeindex, short timex, short timey, short bitrateindex, short bitratex, short bitratey, [MarshalAs(UnmanagedType.BStr)] ref string title1str, short title1x, short title1y, [MarshalAs(UnmanagedType.BStr)] ref string title2str, short title2x, short title2y);
        
        /// <summary>
        /// Eight short parameters in a fixed order. Reordering them here would hand each value to
        /// the wrong name without any error.
        /// </summary>
        [DispIdAttribute(21)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ChannelEncParam(short encodetype, short bitratetype, short maxbitrate, short maxqueue, short minqueue, short framerate, short streamtype, short iinterval);
        
        /// <summary>
        /// Four shorts in the order bri, con, sat, Hue.
        /// </summary>
        [DispIdAttribute(22)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ViParam(short bri, short con, short sat, short Hue);
        
        /// <summary>
        /// The whole result comes as one BSTR, so any splitting into entries is left to the
        /// handler.
        /// </summary>
        [DispIdAttribute(23)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UseableWifi([MarshalAs(UnmanagedType.BStr)] string m_strResult);
        
        /// <summary>
        /// DISPID 24. The received text arrives as a single BSTR per event.
        /// </summary>
        [DispIdAttribute(24)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SerialReceiveString([MarshalAs(UnmanagedType.BStr)] string strReceive);
        
        /// <summary>
        /// RButtonDown (26) and RButtonUp (27) are separate DISPIDs with the same parameters, so a
        /// press and its release raise two distinct calls.
        /// </summary>
        [DispIdAttribute(25)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RButtonDown([MarshalAs(UnmanagedType.BStr)] string url, int channel);
        
        /// <summary>
        /// Counterpart of RButtonDown, with the same url and channel order.
        /// </summary>
        [DispIdAttribute(26)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RButtonUp([MarshalAs(UnmanagedType.BStr)] string url, int channel);
        
        /// <summary>
        /// Under COM interop a bool parameter maps to VARIANT_BOOL, where true is -1 and false is
        /// 0.
        /// </summary>
        [DispIdAttribute(27)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AudioState(bool bAudioOpen);
        
        /// <summary>
        /// DISPID 28. The address arrives as a plain string with no parsing or validation here.
        /// </summary>
        [DispIdAttribute(28)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ConnectIPAddr([MarshalAs(UnmanagedType.BStr)] string ip);
    }
    
    /// _DNetViewXEvents_TalkStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_TalkStatusEventHandler(int status);
    
    /// _DNetViewXEvents_StringMsgEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_StringMsgEventHandler();
    
    /// _DNetViewXEvents_AlarmEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_AlarmEventHandler(int type, int channel);
    
    /// _DNetViewXEvents_ClickSelEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ClickSelEventHandler([MarshalAs(UnmanagedType.BStr)] string url, int channel);
    
    /// _DNetViewXEvents_SearchRetEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_SearchRetEventHandler([MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] string date, [MarshalAs(UnmanagedType.BStr)] string time, int length, [MarshalAs(UnmanagedType.BStr)] string filename);
    
    /// _DNetViewXEvents_ExOutPutStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ExOutPutStatusEventHandler(int status);
    
    /// _DNetViewXEvents_TempNotifyEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_TempNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string temp);
    
    /// _DNetViewXEvents_HumNotifyEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_HumNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string hum);
    
    /// _DNetViewXEvents_UserChangeEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_UserChangeEventHandler(int usernum);
    
    /// _DNetViewXEvents_ServerRecordStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ServerRecordStatusEventHandler(int status);
    
    /// _DNetViewXEvents_JPEGEventEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_JPEGEventEventHandler(int status);
    
    /// _DNetViewXEvents_LinkStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_LinkStatusEventHandler(int status);
    
    /// _DNetViewXEvents_RecordFileNotifyEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_RecordFileNotifyEventHandler(short channel, [MarshalAs(UnmanagedType.BStr)] string filetime, [MarshalAs(UnmanagedType.BStr)] string filename, int filesize);
    
    /// _DNetViewXEvents_ClientRecordStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ClientRecordStatusEventHandler(int status);
    
    /// _DNetViewXEvents_JPEGDataEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_JPEGDataEventHandler([MarshalAs(UnmanagedType.BStr)] ref string pbuff, int size);
    
    /// _DNetViewXEvents_LButtonDblClkEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_LButtonDblClkEventHandler([MarshalAs(UnmanagedType.BStr)] string url, int channel);
    
    /// _DNetViewXEvents_VideoMaskParamEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_VideoMaskParamEventHandler(int bmask, short areas);
    
    /// _DNetViewXEvents_DiskStatusEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_DiskStatusEventHandler(int disk1status, int disk2status);
    
    /// _DNetViewXEvents_SwitchScreenNameEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_SwitchScreenNameEventHandler([MarshalAs(UnmanagedType.BStr)] string name1, [MarshalAs(UnmanagedType.BStr)] string name2, [MarshalAs(UnmanagedType.BStr)] string name3, [MarshalAs(UnmanagedType.BStr)] string name4, [MarshalAs(UnmanagedType.BStr)] string name5, [MarshalAs(UnmanagedType.BStr)] string name6, [MarshalAs(UnmanagedType.BStr)] string name7, [MarshalAs(UnmanagedType.BStr)] string name8, [MarshalAs(UnmanagedType.BStr)] string name9);
    
    /// _DNetViewXEvents_ChannelOsdEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ChannelOsdEventHandler(short timeindex, short timex, short timey, short bitrateindex, short bitratex, short bitratey, [MarshalAs(UnmanagedType.BStr)] ref string title1str, short title1x, short title1y, [MarshalAs(UnmanagedType.BStr)] ref string title2str, short title2x, short title2y);
    
    /// _DNetViewXEvents_ChannelEncParamEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ChannelEncParamEventHandler(short encodetype, short bitratetype, short maxbitrate, short maxqueue, short minqueue, short framerate, short streamtype, short iinterval);
    
    /// _DNetViewXEvents_ViParamEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ViParamEventHandler(short bri, short con, short sat, short Hue);
    
    /// _DNetViewXEvents_UseableWifiEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_UseableWifiEventHandler([MarshalAs(UnmanagedType.BStr)] string m_strResult);
    
    /// _DNetViewXEvents_SerialReceiveStringEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_SerialReceiveStringEventHandler([MarshalAs(UnmanagedType.BStr)] string strReceive);
    
    /// _DNetViewXEvents_RButtonDownEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_RButtonDownEventHandler([MarshalAs(UnmanagedType.BStr)] string url, int channel);
    
    /// _DNetViewXEvents_RButtonUpEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_RButtonUpEventHandler([MarshalAs(UnmanagedType.BStr)] string url, int channel);
    
    /// _DNetViewXEvents_AudioStateEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_AudioStateEventHandler(bool bAudioOpen);
    
    /// _DNetViewXEvents_ConnectIPAddrEventHandler 委托
    [ComVisibleAttribute(false)]
    public delegate void _DNetViewXEvents_ConnectIPAddrEventHandler([MarshalAs(UnmanagedType.BStr)] string ip);
}
