using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Infrastructure;

namespace Module.Portable.Models
{
    /// <summary>
    /// 语言类，属性与xml文档中的结点一致，用于动态语言切换
    /// </summary>
    public class PortableLang
    {
        #region 动态语言属性

        /// <summary>
        /// 界面语言改变事件
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// 当前区域语言资源对象
        /// </summary>
        public static PortableLang Instance { get; private set; }

        /// <summary>
        /// 检测器状态
        /// </summary>
        [XmlArrayItem(ElementName = "Mapper")]
        public List<Mapper<int, string>> SensorStateNames { get; set; }

        /// <summary>
        /// 所有出厂编号
        /// </summary>
        public string AllSerialNumberLabel { get; set; }

        /// <summary>
        /// 所有气体
        /// </summary>
        public string AllGasLabel { get; set; }

        /// <summary>
        /// 所有状态
        /// </summary>
        public string AllStateLabel { get; set; }

        /// <summary>
        /// 出厂编号
        /// </summary>
        public string SerialNumberLabel { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperatorLabel { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public string LocationLabel { get; set; }

        /// <summary>
        /// 通道
        /// </summary>
        public string ChannelLabel { get; set; }

        /// <summary>
        /// 气体
        /// </summary>
        public string GasLabel { get; set; }

        /// <summary>
        /// 浓度
        /// </summary>
        public string ValueLabel { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitLabel { get; set; }

        /// <summary>
        /// 报警状态
        /// </summary>
        public string AlarmLabel { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public string DateLabel { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string TimeLabel { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartDateLabel { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDateLabel { get; set; }

        /// <summary>
        /// 已删除
        /// </summary>
        public string DeleteLabel { get; set; }

        /// <summary>
        /// 高报警值
        /// </summary>
        public string HighAlarmLabel { get; set; }

        /// <summary>
        /// 低报警值
        /// </summary>
        public string LowAlarmLabel { get; set; }

        /// <summary>
        /// 不能小于
        /// </summary>
        public string NotLessThanLabel { get; set; }

        /// <summary>
        /// 高高报警值
        /// </summary>
        public string HighAlarmMaxLabel { get; set; }

        /// <summary>
        /// 高低报警值
        /// </summary>
        public string HighAlarmMinLabel { get; set; }

        /// <summary>
        /// 低高报警值
        /// </summary>
        public string LowAlarmMaxLabel { get; set; }

        /// <summary>
        /// 低低报警值
        /// </summary>
        public string LowAlarmMinLabel { get; set; }

        /// <summary>
        /// 高定度上限
        /// </summary>
        public string DemarcateMaxLabel { get; set; }

        /// <summary>
        /// 低定度上限
        /// </summary>
        public string DemarcateMinLabel { get; set; }

        /// <summary>
        /// 定度前AD
        /// </summary>
        public string DemarcateMaxADLabel { get; set; }

        /// <summary>
        /// 定度后AD
        /// </summary>
        public string DemarcateMinADLabel { get; set; }

        /// <summary>
        /// 报警方式
        /// </summary>
        public string AlarmModeLabel { get; set; }

        /// <summary>
        /// 吸收流量
        /// </summary>
        public string AbsorptionFlowLabel { get; set; }

        /// <summary>
        /// 全量程
        /// </summary>
        public string FullRangeLabel { get; set; }

        /// <summary>
        /// 传感器量程
        /// </summary>
        public string SensorRangeLabel { get; set; }

        /// <summary>
        /// 窄报警脚
        /// </summary>
        public string NarrowAlarmPointLabel { get; set; }

        /// <summary>
        /// 窄高上限
        /// </summary>
        public string NarrowHighLimitLabel { get; set; }

        /// <summary>
        /// 窄低上限
        /// </summary>
        public string NarrowLowLimitLabel { get; set; }

        /// <summary>
        /// 高定度
        /// </summary>
        public string DemarcateHighLabel { get; set; }

        /// <summary>
        /// 定度脚值
        /// </summary>
        public string DemarcatePointLabel { get; set; }

        /// <summary>
        /// 测量范围
        /// </summary>
        public string MeasureRangeLabel { get; set; }

        /// <summary>
        /// 校准系数
        /// </summary>
        public string CalibrationFactorLabel { get; set; }

        /// <summary>
        /// 常规报警
        /// </summary>
        public string NormalAlarmLabel { get; set; }

        /// <summary>
        /// 气体类型
        /// </summary>
        public string GasTypeLabel { get; set; }

        /// <summary>
        /// 主机配置
        /// </summary>
        public string HostConfigLabel { get; set; }

        /// <summary>
        /// 通道配置
        /// </summary>
        public string ChannelConfigLabel { get; set; }

        /// <summary>
        /// 开启
        /// </summary>
        public string OpenLabel { get; set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public string CloseLabel { get; set; }

        /// <summary>
        /// 读取
        /// </summary>
        public string ReadLabel { get; set; }

        /// <summary>
        /// 写入
        /// </summary>
        public string WriteLabel { get; set; }

        /// <summary>
        /// 用户写入
        /// </summary>
        public string UserWriteLabel { get; set; }

        /// <summary>
        /// 管理员写入
        /// </summary>
        public string AdminWriteLabel { get; set; }

        /// <summary>
        /// 上传记录
        /// </summary>
        public string UploadLabel { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        public string SaveLabel { get; set; }

        /// <summary>
        /// 导出
        /// </summary>
        public string ExportLabel { get; set; }

        /// <summary>
        /// 删除
        /// </summary>
        public string DeleteButtonLabel { get; set; }


        #endregion 动态语言属性

        #region 构造函数

        /// <summary>
        /// {0} takes the language code.
        /// </summary>
        private static string path = "Resources\\LanguageData\\{0}\\PortableLang.xml";

        /// <summary>
        /// Loads the configured language on first use and follows the application-wide language
        /// change from then on.
        /// </summary>
        static PortableLang()
        {
            try
            {
                Instance = InfUtility.Deserialize<PortableLang>(string.Format(path, Infrastructure.Models.Configuration.Instance.CurrentLanguageCode));
            }
            catch (Exception ex)
            {
                InfUtility.WriteExpLog(ex);
            }

            // The sender of the mediator event is the new language code.
            InfMediator.LanguageChanged += (s, e) =>
            {
                ReloadData(s.ToString());
                if (LanguageChanged != null)
                {
                    LanguageChanged(null, EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Reads the file for langCode and makes it the shared instance.
        /// </summary>
        public static PortableLang ReloadData(string langCode)
        {
            PortableLang lang = InfUtility.Deserialize<PortableLang>(string.Format(path, langCode));
            Instance = lang;
            return lang;
        }

        #endregion 构造函数
    }
}
