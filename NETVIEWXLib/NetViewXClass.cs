/*
 * Declares the managed face of a native COM ActiveX control as a creatable coclass whose methods
 * have no managed bodies. The runtime forwards each call to the native object registered under the
 * class GUID, and each method is matched by its dispatch ID. Strings cross as BSTRs, and results
 * come back as the raw short, int, bool or string the native method returns. The managed side
 * holds no fields. Any connection, viewing, recording or serial state lives in the native object,
 * so the order that calls such as StartConnect, StartDisplay and StopDisplay need is set by the
 * control, not by this code.
 */
namespace NETVIEWXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport makes the runtime create the object through COM using this GUID rather than
    /// building a managed instance. FCanCreate and FControl mark the type as creatable and as a
    /// control. ComSourceInterfaces takes a null-separated list ended by a double null, and here it
    /// names one event interface. ClassInterface None means no class interface is generated, so
    /// callers reach these members through _DNetViewX or NetViewX.
    /// </summary>
    [ComImport, Guid("0C615F36-0C1C-497B-B9E4-833B0D7AA8CA"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("NETVIEWXLib._DNetViewXEvents\0\0"), ClassInterface(ClassInterfaceType.None)]
    public class NetViewXClass : _DNetViewX, NetViewX, _DNetViewXEvents_Event
    {
        /// <summary>
        /// Every member follows this pattern: extern plus InternalCall means no managed body, and
        /// PreserveSig hands the declared return value back as is instead of turning a failure
        /// HRESULT into an exception. The DispIds are unique and run without gaps from 13 to 0x62
        /// (98), written in a mix of hex and decimal. For example, 0x10 is 16 and follows 15, and
        /// DispId(20) is 0x14, sitting between 0x13 and 0x15. Changing one would send the call to a
        /// different native member.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern void FullScreen();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern int StartView();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern int StopView();
        /// <summary>
        /// The filename is marshaled as a BSTR. This start call reports a short result, but
        /// StopRecord returns nothing, so a failure can only be checked on the start side.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern short StartRecord([MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void StopRecord();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern int CaptureBmp([MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern int StartTalk();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern int StopTalk();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern void SoundOn();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern void SoundOff();
        /// <summary>
        /// Width and height come back as short, so reported dimensions can be at most 32767.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern short ImageWidth();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x18)]
        public virtual extern short ImageHeight();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x19)]
        public virtual extern void PostProMethon(int postmethon);
        /// <summary>
        /// Both arguments pass through unchanged, and their meaning is defined by the native
        /// control. PTZCtrlPriority at 0x59 has the same first two parameters plus a priority.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern short PTZCtrl(short type, int param);
        /// <summary>
        /// The four values are taken by position. SetViParam at 0x52 uses the names bri, con, sat
        /// and Hue for the same order, so match the two calls by position, not by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern int ViParamAdjust(short Brightness, short Contrast, short Staturation, short Hue);
        /// <summary>
        /// The flags in MotionTest and MotionEdit cross as plain int rather than bool, so the
        /// native side receives the integer the caller passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern void MotionTest(int bTest);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern void MotionEdit(int bStart);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(30)]
        public virtual extern void SetMotionArea();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1f)]
        public virtual extern void SetMotionVal(short nVal);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern void MotionAreaSetAll();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x21)]
        public virtual extern void MotionAreaClear();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x22)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSaveFileName();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x23)]
        public virtual extern void SetLanguage(short languagetype);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x24)]
        public virtual extern int StartConnect();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x25)]
        public virtual extern int StartDisplay();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x26)]
        public virtual extern void StopDisplay();
        /// <summary>
        /// Returns a short status code whose values are defined only by the native control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x27)]
        public virtual extern short GetCurStatus();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(40)]
        public virtual extern void ClearAlarm();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x29)]
        public virtual extern void SetPTZAddr(short addr);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2a)]
        public virtual extern void PTZExDevCtrl(short devno, short isOn);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2b)]
        public virtual extern void CtrolAlarmOut(short alarmno, short bIsopen);
        /// <summary>
        /// bStart is a short flag here, not a bool. Pass the integer the control expects, alongside
        /// the interval.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern void ChannelSwitch(short bStart, short interval);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern void ChannelSel(short channel);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern void SetSwitchChannel(short channel, short bInswitch);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern void SearchFile(int year, int month, int day, int s_hour, int s_minute, int e_hour, int e_minute);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
        public virtual extern void VideoMaskEnable(short bEnable);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x31)]
        public virtual extern void VideoMaskEdit(short bEnable);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern void SetTalkChannel();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x33)]
        public virtual extern void SwitchGangChannel(short ch);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x34)]
        public virtual extern bool Transparent(int pData, short size);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x35)]
        public virtual extern void SetGangBandrate(int baud);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x36)]
        public virtual extern void StartSerial(short port, int band, short checkbit, short databit, short stopbit, short flowctrl);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x37)]
        public virtual extern void StopSerial();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x38)]
        public virtual extern short StartServerRecord();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x39)]
        public virtual extern short StopServerRecord();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3a)]
        public virtual extern bool TransparentSend();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3b)]
        public virtual extern bool CaptureJpeg([MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern bool CaptureJpegStart();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3d)]
        public virtual extern bool CaptureJpegStop();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3e)]
        public virtual extern bool SetWaitTime(short waittime, short retrynum);
        /// <summary>
        /// Takes six separate ints in the order year, month, day, hour, minute, second. A DateTime
        /// must be split into its parts by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3f)]
        public virtual extern bool SyncTime(int year, int month, int day, int hour, int minute, int second);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x40)]
        public virtual extern bool TransparentSendEx(short channel);
        /// <summary>
        /// Returns a short and takes no arguments, so any file selection has to come from earlier
        /// calls or from the control's own state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x41)]
        public virtual extern short ReadRecordFile();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x42)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string StartClientRecord();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x43)]
        public virtual extern short StopClientRecord();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x44)]
        public virtual extern void SetRecordType(short type);
        /// <summary>
        /// Both text arguments are marshaled as BSTRs and the two counts as shorts, and the call
        /// reports success only as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x45)]
        public virtual extern bool SendBankInfo([MarshalAs(UnmanagedType.BStr)] string personnum, [MarshalAs(UnmanagedType.BStr)] string boxnum, short recvnum, short sendnum);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(70)]
        public virtual extern void SetRecordPackTime(short packtime);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x47)]
        public virtual extern bool SetAudioVolume(int volume);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x48)]
        public virtual extern bool SetCurMaskArea(short area);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x49)]
        public virtual extern bool FlipVideo();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4a)]
        public virtual extern bool CleanMaskArea(short area);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4b)]
        public virtual extern bool ServerCapturePic();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4c)]
        public virtual extern bool TranCtrl(int ctrlcode);
        /// <summary>
        /// The getter has no out parameters, so only its short result comes back through this call.
        /// The OSD settings themselves are not returned by this signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4d)]
        public virtual extern short GetChannelOsd();
        /// <summary>
        /// Twelve arguments in groups: time index, x, y; bitrate index, x, y; then each title
        /// string followed by its x and y. Every position is a short, so coordinates are limited to
        /// 32767.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e)]
        public virtual extern short SetChannelOsd(short timeindex, short timex, short timey, short bitrateindex, short bitratex, short bitratey, [MarshalAs(UnmanagedType.BStr)] string title1str, short title1x, short title1y, [MarshalAs(UnmanagedType.BStr)] string title2str, short title2x, short title2y);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4f)]
        public virtual extern short GetChannelEncParam();
        /// <summary>
        /// Eight shorts in a fixed order, from encodetype to iinterval. maxbitrate as a short
        /// cannot exceed 32767 in whatever unit the native side applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(80)]
        public virtual extern short SetChannelEncParam(short encodetype, short bitratetype, short maxbitrate, short maxqueue, short minqueue, short framerate, short streamtype, short iinterval);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x51)]
        public virtual extern short GetViParam();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x52)]
        public virtual extern short SetViParam(short bri, short con, short sat, short Hue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x53)]
        public virtual extern short SaveParam();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x54)]
        public virtual extern short RestartDevice();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x55)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUseableWifi();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x56)]
        public virtual extern bool ChooseVideoInput(short input);
        /// <summary>
        /// Priority is an int here, but PTZCtrlPriority below takes it as a short. A priority above
        /// 32767 fits this lock call but not the control call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x57)]
        public virtual extern bool PtzLock(bool bLock, int nPriority, int lockTime);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x58)]
        public virtual extern bool SetDeviceName([MarshalAs(UnmanagedType.BStr)] string lpName);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x59)]
        public virtual extern short PTZCtrlPriority(short type, int param, short nPriority);
        /// <summary>
        /// PISNow and PISLater each take a bool start flag and report a bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(90)]
        public virtual extern bool PISNow(bool bStartPIS);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x5b)]
        public virtual extern bool PISLater(bool bStartPIS);
        /// <summary>
        /// Neither this nor FullScreen returns a value. IsFullScreen at 0x5f is the only member
        /// here that reads the full-screen state back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x5c)]
        public virtual extern void FullScreenEx();
        /// <summary>
        /// The DDNS pair mirrors StartConnect and StartView, but the view half returns a bool where
        /// StartView returns an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x5d)]
        public virtual extern int StartDDNSConnect();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x5e)]
        public virtual extern bool StartDDNSView();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x5f)]
        public virtual extern bool IsFullScreen();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x60)]
        public virtual extern void SendSerialString([MarshalAs(UnmanagedType.BStr)] string strSend);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x61)]
        public virtual extern void MailTest(short testnum);
        /// <summary>
        /// Returns the count as an int, and its meaning beyond the name is defined by the native
        /// control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x62)]
        public virtual extern int GetConnectIPNumber();
    }
}
