using System;
using Infrastructure;

namespace Module.Camera.Models
{
    /// <summary>
    /// 语言类，属性与xml文档中的结点一致，用于动态语言切换
    /// </summary>
    public class CameraLang
    {
        /// <summary>
        /// 界面语言改变事件
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// 当前区域语言资源对象
        /// </summary>
        public static CameraLang Instance { get; private set; }

        /// <summary>
        /// 摄像头列表标签
        /// </summary>
        public string CameraListLabel { get; set; }
        /// <summary>
        /// 新建摄像头（按钮与窗体标题）
        /// </summary>
        public string AddCameraLabel { get; set; }
        /// <summary>
        /// 编辑摄像头窗体标题
        /// </summary>
        public string EditCameraLabel { get; set; }
        /// <summary>
        /// 新建成功提示
        /// </summary>
        public string AddCameraSucceedLabel { get; set; }
        /// <summary>
        /// 编辑成功提示
        /// </summary>
        public string EditCameraSucceedLabel { get; set; }
        /// <summary>
        /// 保存失败提示
        /// </summary>
        public string SaveCameraFailedLabel { get; set; }
        /// <summary>
        /// 品牌标签
        /// </summary>
        public string BrandLabel { get; set; }
        /// <summary>
        /// 名称标签
        /// </summary>
        public string CameraNameLabel { get; set; }
        /// <summary>
        /// IP地址标签
        /// </summary>
        public string IPAddressLabel { get; set; }
        /// <summary>
        /// 端口标签
        /// </summary>
        public string PortLabel { get; set; }
        /// <summary>
        /// 用户名标签
        /// </summary>
        public string UserNameLabel { get; set; }
        /// <summary>
        /// 密码标签
        /// </summary>
        public string PasswordLabel { get; set; }
        /// <summary>
        /// 通道标签
        /// </summary>
        public string ChannelLabel { get; set; }
        /// <summary>
        /// 重置按钮
        /// </summary>
        public string ResetLabel { get; set; }
        /// <summary>
        /// 预览开关
        /// </summary>
        public string LiveViewLabel { get; set; }
        /// <summary>
        /// 编辑按钮
        /// </summary>
        public string EditLabel { get; set; }
        /// <summary>
        /// 删除按钮
        /// </summary>
        public string DeleteLabel { get; set; }
        /// <summary>
        /// 预置点标签
        /// </summary>
        public string PresetLabel { get; set; }
        /// <summary>
        /// 保存预置点按钮
        /// </summary>
        public string SavePresetLabel { get; set; }
        /// <summary>
        /// 添加预置点按钮
        /// </summary>
        public string NewPresetLabel { get; set; }
        /// <summary>
        /// 关联检测点按钮
        /// </summary>
        public string LinkSensorLabel { get; set; }
        /// <summary>
        /// 当前预置点标签
        /// </summary>
        public string CurrentPresetLabel { get; set; }
        /// <summary>
        /// 布局标签
        /// </summary>
        public string LayoutLabel { get; set; }
        /// <summary>
        /// 1画面按钮
        /// </summary>
        public string OneViewLabel { get; set; }
        /// <summary>
        /// 4画面按钮
        /// </summary>
        public string FourViewLabel { get; set; }
        /// <summary>
        /// 9画面按钮
        /// </summary>
        public string NineViewLabel { get; set; }
        /// <summary>
        /// 云台标签
        /// </summary>
        public string PTZLabel { get; set; }
        /// <summary>
        /// 自动巡航按钮
        /// </summary>
        public string AutoPanLabel { get; set; }
        /// <summary>
        /// 变倍标签
        /// </summary>
        public string ZoomLabel { get; set; }
        /// <summary>
        /// 聚焦标签
        /// </summary>
        public string FocusLabel { get; set; }
        /// <summary>
        /// 光圈标签
        /// </summary>
        public string IrisLabel { get; set; }
        /// <summary>
        /// 灯光按钮
        /// </summary>
        public string LightLabel { get; set; }
        /// <summary>
        /// 雨刷按钮
        /// </summary>
        public string WiperLabel { get; set; }
        /// <summary>
        /// 风扇按钮
        /// </summary>
        public string FanLabel { get; set; }
        /// <summary>
        /// 加热按钮
        /// </summary>
        public string HeaterLabel { get; set; }
        /// <summary>
        /// 辅助开关1按钮
        /// </summary>
        public string Aux1Label { get; set; }
        /// <summary>
        /// 辅助开关2按钮
        /// </summary>
        public string Aux2Label { get; set; }
        /// <summary>
        /// 巡航按钮
        /// </summary>
        public string CruiseLabel { get; set; }
        /// <summary>
        /// 运行轮巡按钮
        /// </summary>
        public string RunSeqLabel { get; set; }
        /// <summary>
        /// 停止轮巡按钮
        /// </summary>
        public string StopSeqLabel { get; set; }
        /// <summary>
        /// 报警联动视频标题
        /// </summary>
        public string AlarmVideoLabel { get; set; }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public string CloseLabel { get; set; }

        /// <summary>
        /// 语言文件路径，占位符为语言代码
        /// </summary>
        static string path = "Resources\\LanguageData\\{0}\\CameraLang.xml";

        /// <summary>
        /// 载入当前语言的文件（失败只记录），之后随全局语言切换重新载入并通知
        /// </summary>
        static CameraLang()
        {
            try
            {
                Instance = ReloadData(Infrastructure.Models.Configuration.Instance.CurrentLanguageCode);
            }
            catch (Exception ex)
            {
                InfUtility.WriteExpLog(ex);
            }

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
        /// 载入指定语言的文件为当前实例
        /// </summary>
        public static CameraLang ReloadData(string langCode)
        {
            Instance = InfUtility.Deserialize<CameraLang>(string.Format(path, langCode));
            return Instance;
        }
    }
}
