using System;
using System.Collections.Generic;
using Infrastructure;
using System.Xml.Serialization;
using Infrastructure.Models;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 语言类，属性与xml文档中的结点一致，用于动态语言切换
    /// </summary>
    public class SensorLang
    {
        #region 动态语言属性

        /// <summary>
        /// 界面语言改变事件
        /// </summary>
        public static event EventHandler LanguageChanged;
        /// <summary>
        /// 当前区域语言资源对象
        /// </summary>
        public static SensorLang Instance { get; private set; }
        /// <summary>
        /// 安全信息历史报表标签
        /// </summary>
        public string SafeHistoryLabel { get; set; }
        /// <summary>
        /// 检测器操作标签
        /// </summary>
        public string SensorOperateLabel { get; set; }
        /// <summary>
        /// 当前图表标签
        /// </summary>
        public string NowChartLabel { get; set; }
        /// <summary>
        /// 历史图表标签
        /// </summary>
        public string HistoryChartLabel { get; set; }
        /// <summary>
        /// 重新诊断标签
        /// </summary>
        public string ReDiagLabel { get; set; }
        /// <summary>
        /// 取消诊断标签
        /// </summary>
        public string CancelDiagLabel { get; set; }
        /// <summary>
        /// 监测中标签
        /// </summary>
        public string DiagingLabel { get; set; }
        /// <summary>
        /// 监测完成标签
        /// </summary>
        public string DiagedLabel { get; set; }
        /// <summary>
        /// 窗口标签
        /// </summary>
        public string WindowLabel { get; set; }
        /// <summary>
        /// 查周标签
        /// </summary>
        public string WeekViewLabel { get; set; }
        /// <summary>
        /// 查月标签
        /// </summary>
        public string MonthViewLabel { get; set; }
        /// <summary>
        /// 报警次数标签
        /// </summary>
        public string AlarmCountLabel { get; set; }
        /// <summary>
        /// 报警时长标签
        /// </summary>
        public string AlarmTimesLabel { get; set; }
        /// <summary>
        /// 报警区域标签
        /// </summary>
        public string AlarmAreaLabel { get; set; }
        /// <summary>
        /// 报警数据标签
        /// </summary>
        public string AreaInfoLabel { get; set; }
        /// <summary>
        /// 详细列表标签
        /// </summary>
        public string DetailListLabel { get; set; }
        /// <summary>
        /// 简易列表标签
        /// </summary>
        public string SmallListLabel { get; set; }
        /// <summary>
        /// 移动标签
        /// </summary>
        public string MoveLabel { get; set; }
        /// <summary>
        /// 上一页标签
        /// </summary>
        public string LastStepLabel { get; set; }
        /// <summary>
        /// 下一页标签
        /// </summary>
        public string NextStepLabel { get; set; }
        /// <summary>
        /// 重新搜索标签
        /// </summary>
        public string SearchAgainLabel { get; set; }
        /// <summary>
        /// 搜索中
        /// </summary>
        public string SearchingLabel { get; set; }
        /// <summary>
        /// 搜索完成
        /// </summary>
        public string SearchedLabel { get; set; }
        /// <summary>
        /// 链接信息标签
        /// </summary>
        public string LinkInfoLabel { get; set; }
        /// <summary>
        /// 设备信息标签
        /// </summary>
        public string EqupInfoLabel { get; set; }
        /// <summary>
        /// 网络信息标签
        /// </summary>
        public string NetWorkInfoLabel { get; set; }
        /// <summary>
        /// 合计标签
        /// </summary>
        public string TotalLabel { get; set; }
        /// <summary>
        /// 启用标签
        /// </summary>
        public string UseStateLabel { get; set; }
        /// <summary>
        /// 历史预警列表标签
        /// </summary>
        public string AlarmListLabel { get; set; }
        /// <summary>
        /// 数据列表标签
        /// </summary>
        public string DataListLabel { get; set; }
        /// <summary>
        /// 一键初始化按钮标签
        /// </summary>
        public string OneKeyInitLabel { get; set; }
        /// <summary>
        /// 设备列表标签
        /// </summary>
        public string EqupListLabel { get; set; }
        /// <summary>
        /// 测控器列表标签
        /// </summary>
        public string LinkListLabel { get; set; }
        /// <summary>
        /// 网口列表标签
        /// </summary>
        public string NPortListLabel { get; set; }
        /// <summary>
        /// 初始化标签
        /// </summary>
        public string InitLabel { get; set; }
        /// <summary>
        /// 预览标签
        /// </summary>
        public string PreviewLabel { get; set; }
        /// <summary>
        /// 已移动标签
        /// </summary>
        public string MovedLabel { get; set; }
        /// <summary>
        /// 分标签
        /// </summary>
        public string MinuteLabel { get; set; }
        /// <summary>
        /// 时标签
        /// </summary>
        public string HourLabel { get; set; }
        /// <summary>
        /// 设置网络成功信息
        /// </summary>
        public string SetNetworkOkLabel { get; set; }
        /// <summary>
        /// 设置成功
        /// </summary>
        public string SetOkLabel { get; set; }
        /// <summary>
        /// 测控器状态正常
        /// </summary>
        public string LinkStateNormalLabel { get; set; }
        /// <summary>
        /// 测控器通信超时
        /// </summary>
        public string LinkStateTimeoutLabel { get; set; }
        /// <summary>
        /// 搜索到检测器数量
        /// </summary>
        public string ProbeSensorLabel { get; set; }
        /// <summary>
        /// 保存到检测器数量
        /// </summary>
        public string SavedSensorLabel { get; set; }
        /// <summary>
        /// 端口号无效提示信息
        /// </summary>
        public string InvalidComPortLabel { get; set; }
        /// <summary>
        /// 设备数量无效提示信息
        /// </summary>
        public string InvalidSensorQuantityLabel { get; set; }
        /// <summary>
        /// ip地址数量无效提示信息
        /// </summary>
        public string InvalidIpAddressQuantityLabel { get; set; }
        /// <summary>
        /// 本地udp端口无效信息
        /// </summary>
        public string InvalidLocalUdpPortLabel { get; set; }
        /// <summary>
        /// GPRS端口无效信息
        /// </summary>
        public string InvalidGprsPortLabel { get; set; }
        /// <summary>
        /// 检测间隔无效提示
        /// </summary>
        public string InvalidSearchSensorIntervalLabel { get; set; }
        /// <summary>
        /// 日期选择无效提示
        /// </summary>
        public string ErrorSelectDateLabel { get; set; }
        /// <summary>
        /// 请选择检测器信息
        /// </summary>
        public string SelectSensorLabel { get; set; }
        /// <summary>
        /// 确认移动检测器信息
        /// </summary>
        public string ConfirmMoveSensorLabel { get; set; }
        /// <summary>
        /// 确认删除检测器信息
        /// </summary>
        public string ConfirmDelSensorLabel { get; set; }
        /// <summary>
        /// 硬件初始化
        /// </summary>
        public string HardWareInitLabel { get; set; }
        /// <summary>
        /// 筛选
        /// </summary>
        public string FilterLabel { get; set; }
        /// <summary>
        /// 表格导出完成提示信息
        /// </summary>
        public string ExportCompleteMessageLabel { get; set; }
        /// <summary>
        /// 确定本次报警记录已处理
        /// </summary>
        public string ConfirmAlarmLabel { get; set; }
        /// <summary>
        /// 运行周期标签
        /// </summary>
        public string RunCycleLabel { get; set; }
        /// <summary>
        /// 每隔标签
        /// </summary>
        public string EveryOtherLabel { get; set; }
        /// <summary>
        /// 启动状态标签
        /// </summary>
        public string EnabledStateLabel { get; set; }
        /// <summary>
        /// 打印状态标签
        /// </summary>
        public string PrintStateLabel { get; set; }
        /// <summary>
        /// 网络设备标签
        /// </summary>
        public string NetWorkEquLabel { get; set; }
        /// <summary>
        /// 子网掩码标签
        /// </summary>
        public string SubnetMaskLabel { get; set; }
        /// <summary>
        /// 默认网关标签
        /// </summary>
        public string DefaultGatewayLabel { get; set; }
        /// <summary>
        /// Dns信息标签
        /// </summary>
        public string DNSInfoLabel { get; set; }
        /// <summary>
        /// 主DNS地址标签
        /// </summary>
        public string FirstDnsAddressLabel { get; set; }
        /// <summary>
        /// 备DNS地址标签
        /// </summary>
        public string SecondDnsAddressLabel { get; set; }
        /// <summary>
        /// 消音按钮标签
        /// </summary>
        public string SilencerButtonLabel { get; set; }
        /// <summary>
        /// 复位按钮标签
        /// </summary>
        public string ResetButtonLabel { get; set; }
        /// <summary>
        /// 所有区域标签
        /// </summary>
        public string AllAreaLabel { get; set; }
        /// <summary>
        /// 所有检测器标签
        /// </summary>
        public string AllEqupLabel { get; set; }
        /// <summary>
        /// 打印时长类型
        /// </summary>
        [XmlArrayItem(ElementName = "Mapper")]
        public List<Mapper<int, string>> PrintPeriodTypes { get; set; }
        /// <summary>
        /// 检测器状态
        /// </summary>
        [XmlArrayItem(ElementName = "Mapper")]
        public List<Mapper<int, string>> SensorStateNames { get; set; }
        /// <summary>
        /// 超时
        /// </summary>
        public string TimeoutText { get; set; }
        /// <summary>
        /// 测控器名称标签
        /// </summary>
        public string LinkNameLabel { get; set; }
        /// <summary>
        /// 检测器名称标签
        /// </summary>
        public string EqupNameLabel { get; set; }
        /// <summary>
        /// 检测器编号标签
        /// </summary>
        public string EqupNoLabel { get; set; }
        /// <summary>
        /// 检测器位置标签
        /// </summary>
        public string EqupPositionLabel { get; set; }
        /// <summary>
        /// 目标区域标签
        /// </summary>
        public string TargetAreaLabel { get; set; }
        /// <summary>
        /// 区域名称标签
        /// </summary>
        public string AreaNameLabel { get; set; }
        /// <summary>
        /// 监测对象标签
        /// </summary>
        public string MonitorObjLabel { get; set; }
        /// <summary>
        /// 气体单位标签
        /// </summary>
        public string GasUnitLabel { get; set; }
        /// <summary>
        /// 检测器状态标签
        /// </summary>
        public string SensorStateLabel { get; set; }
        /// <summary>
        /// 气体浓度标签
        /// </summary>
        public string GasConcentrationLabel { get; set; }
        /// <summary>
        /// 发生时间标签
        /// </summary>
        public string OccurTimeLabel { get; set; }
        /// <summary>
        /// 协议名
        /// </summary>
        public string ProtocolNameLabel { get; set; }
        /// <summary>
        /// 控制器地址标签
        /// </summary>
        public string ControllerAddressLabel { get; set; }
        /// <summary>
        /// 回路号标签
        /// </summary>
        public string LineNumberLabel { get; set; }
        /// <summary>
        /// 检测器地址标签
        /// </summary>
        public string SensorAddressLabel { get; set; }
        /// <summary>
        /// 地址范围标签
        /// </summary>
        public string SensorAddRangeLabel { get; set; }
        /// <summary>
        /// ip地址标签
        /// </summary>
        public string IPAddressLabel { get; set; }
        /// <summary>
        /// Udp端口标签
        /// </summary>
        public string LocalListenUdpPortLabel { get; set; }
        /// <summary>
        /// 本机IP标签
        /// </summary>
        public string HostIpLabel { get; set; }
        /// <summary>
        /// 目标IDP端口标签
        /// </summary>
        public string DestinationUdpPortLabel { get; set; }
        /// <summary>
        /// 串口名标签
        /// </summary>
        public string ComPortNameLabel { get; set; }
        /// <summary>
        /// 波特率标签
        /// </summary>
        public string BaudrateLabel { get; set; }
        /// <summary>
        /// 通信方式标签
        /// </summary>
        public string CommunicationModeLabel { get; set; }
        /// <summary>
        /// 设备数量标签
        /// </summary>
        public string EqupCountLabel { get; set; }
        /// <summary>
        /// 发送间隔标签
        /// </summary>
        public string SendIntervalLabel { get; set; }
        /// <summary>
        /// 当前地址标签
        /// </summary>
        public string CurrentAddressLabel { get; set; }
        /// <summary>
        /// 显示模式标签
        /// </summary>
        public string DisplayModeLabel { get; set; }
        /// <summary>
        /// 查询模式标签
        /// </summary>
        public string QueryModeLabel { get; set; }
        /// <summary>
        /// 检测量程低标签
        /// </summary>
        public string EqupRangeLowLabel { get; set; }
        /// <summary>
        /// 检测量程高标签
        /// </summary>
        public string EqupRangeHighLabel { get; set; }
        /// <summary>
        /// 预警值低标签
        /// </summary>
        public string EqupWarnLowLabel { get; set; }
        /// <summary>
        /// 预警值高标签
        /// </summary>
        public string EqupWarnHighLabel { get; set; }
        /// <summary>
        /// 查询模式值
        /// </summary>
        public SliderModel QueryModeSlider { get; set; }
        /// <summary>
        /// 发送数据标签
        /// </summary>
        public string SendDataLabel { get; set; }
        /// <summary>
        /// 接收数据标签
        /// </summary>
        public string ReceiveDataLabel { get; set; }
        /// <summary>
        /// 发送计数标签
        /// </summary>
        public string SendCountLabel { get; set; }
        /// <summary>
        /// 接收计数标签
        /// </summary>
        public string ReceiveCountLabel { get; set; }
        /// <summary>
        /// 连接状态标签
        /// </summary>
        public string LinkStateLabel { get; set; }
        /// <summary>
        /// 设备编号标签
        /// </summary>
        public string NoLabel { get; set; }
        /// <summary>
        /// 模块标签
        /// </summary>
        public string LinkModelLabel { get; set; }
        /// <summary>
        /// Mac地址标签
        /// </summary>
        public string LinkMacAddressLabel { get; set; }
        /// <summary>
        /// IP地址标签
        /// </summary>
        public string LinkIPAddressLabel { get; set; }
        /// <summary>
        /// 服务器名称标签
        /// </summary>
        public string LinkServerNameLabel { get; set; }
        /// <summary>
        /// 服务器端口名称标签
        /// </summary>
        public string LinkServerPortNameLabel { get; set; }
        /// <summary>
        /// 操作名称标签
        /// </summary>
        public string OperateNameLabel { get; set; }
        /// <summary>
        /// 发送超时（ms）标签
        /// </summary>
        public string TxTimeOutLabel { get; set; }

        /// <summary>
        /// 通信数据后台消息显示按钮
        /// </summary>
        public FunctionModel MessageFunction { get; set; }

        /// <summary>
        /// 诊断按钮
        /// </summary>
        public FunctionModel DiagnoseFunction { get; set; }

        /// <summary>
        /// 发送接收按钮
        /// </summary>
        public FunctionModel SendReceiveFunction { get; set; }

        /// <summary>
        /// 清除按钮
        /// </summary>
        public FunctionModel ClearScreenFunction { get; set; }
        /// <summary>
        /// 中控机诊断按钮
        /// </summary>
        public FunctionModel SerialServerDiagButton { get; set; }
        /// <summary>
        /// 光电监控器图像查看
        /// </summary>
        public FunctionModel ImgViewButton { get; set; }
        /// <summary>
        /// 光电监控器图像更换
        /// </summary>
        public FunctionModel ImgChangeButton { get; set; }
        /// <summary>
        /// 光电监控器图像上传
        /// </summary>
        public FunctionModel ImgUploadButton { get; set; }


        /// <summary>
        /// 增加区域
        /// </summary>
        public FunctionModel AreaAddFunction { get; set; }
        /// <summary>
        /// 安全信息查看按钮
        /// </summary>
        public FunctionModel SafeInfoButton { get; set; }
        /// <summary>
        /// 安全信息打印按钮
        /// </summary>
        public FunctionModel SafePrintButton { get; set; }
        /// <summary>
        /// 安全信息导出按钮
        /// </summary>
        public FunctionModel SafeExportButton { get; set; }
        /// <summary>
        /// 增加检测器功能
        /// </summary>
        public FunctionModel BatchAddFunction { get; set; }
        /// <summary>
        /// 增加测控器
        /// </summary>
        public IconControlModel LinkAddFunction { get; set; }

        #endregion 动态语言属性

        #region 构造函数

        /// <summary>
        /// The placeholder takes the language code, so a code of "en" gives
        /// "Resources\LanguageData\en\SensorLang.xml". The path is relative, so each language needs
        /// its own folder under Resources\LanguageData holding a file with this exact name.
        /// </summary>
        static string path = "Resources\\LanguageData\\{0}\\SensorLang.xml";

        /// <summary>
        /// Runs once, on the first use of any static member of this class: Instance,
        /// LanguageChanged or ReloadData. The file for the configured language is loaded at that
        /// point, and from then on the class follows the application-wide language change notice.
        /// </summary>
        static SensorLang()
        {
            // An exception that escaped a static constructor would turn into a
            // TypeInitializationException, and this type would then be unusable for the rest of
            // the process. A missing or malformed language file is therefore logged rather than
            // thrown.
            try
            {
                Instance = InfUtility.Deserialize<SensorLang>(string.Format(path, Infrastructure.Models.Configuration.Instance.CurrentLanguageCode));
            }
            catch (Exception ex)
            {
                // When loading fails, Instance stays null. Anything that reads Instance before a
                // later language change succeeds must cope with null.
                InfUtility.WriteExpLog(ex);
            }

            // This subscription is made even when the first load failed, so a later language
            // change can still fill Instance. The handler is never removed and lives as long as
            // the process.
            InfMediator.LanguageChanged += (s, e) =>
            {
                // The sender of the mediator event is taken as the language code, so whoever
                // raises it must pass the code as the sender. A null sender throws here. Unlike
                // the first load, a failed deserialize at this point is not caught, so the
                // exception goes back to whoever raised the mediator event, and listeners of
                // LanguageChanged are not told. The new texts are copied onto the object already
                // in Instance, so whoever holds it sees them.
                SensorLang current = Instance ?? new SensorLang();
                InfUtility.SetProperties(ReloadData(s.ToString()), current);
                Instance = current;
                // With no subscribers the static event is null, and raising it would throw, so it
                // is checked first.
                if (LanguageChanged != null)
                {
                    // Raised with a null sender and empty arguments, so subscribers carry no
                    // language data from the event and must read the texts from Instance. The
                    // event is static, so each subscriber stays referenced until it unsubscribes.
                    LanguageChanged(null, EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// 实时数据动态语言数据改变
        /// </summary>
        /// <param name="langCode"></param>
        public static SensorLang ReloadData(string langCode)
        {
            // The whole file is read again for the requested code. Any element absent from that
            // file leaves its property at its default, null for strings and objects.
            SensorLang lang = InfUtility.Deserialize<SensorLang>(string.Format(path, langCode));
            // Instance is replaced by a new object on every call. Code that kept a reference to
            // the earlier object still sees the earlier texts. Calling this method directly swaps
            // Instance without raising LanguageChanged, so views are not told of the change.
            Instance = lang;
            // The same object that now sits in Instance is returned.
            return lang;
        }


        #endregion 构造函数
    }
}
