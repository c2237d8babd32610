using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Infrastructure;
using Infrastructure.Models;

namespace Shell.Models
{
    /// <summary>
    /// Texts of the shell for one language, filled in by XML deserialization. Property names are
    /// the XML element names, so renaming a property leaves its text unset when existing language
    /// files are read.
    /// </summary>
    public class ShellLang
    {
        #region 主界面顶部菜单语言

        /// <summary>
        /// 退出程序标签
        /// </summary>
        public string ExitSystemLabel { get; set; }

        /// <summary>
        /// 全屏标签
        /// </summary>
        public string FullScreenLabel { get; set; }

        /// <summary>
        /// 退出全屏标签
        /// </summary>
        public string UnFullScreenLabel { get; set; }

        /// <summary>
        /// 锁定标签
        /// </summary>
        public string LockScreenLabel { get; set; }

        /// <summary>
        /// 解除锁定标签
        /// </summary>
        public string UnLockScreenLabel { get; set; }

        /// <summary>
        /// 开始声音标签
        /// </summary>
        public string OpenAlarmVoiceLabel { get; set; }

        /// <summary>
        /// 停止声音标签
        /// </summary>
        public string CloseAlarmVoiceLabel { get; set; }


        #endregion

        #region 主界面底部状态栏语言

        /// <summary>
        /// 用户标签
        /// </summary>
        public string LoginNameLabel { get; set; }

        /// <summary>
        /// 当前时间标签
        /// </summary>
        public string CurrentTimeLabel { get; set; }

        /// <summary>
        /// 点击切换声音
        /// </summary>
        public string SoundLabel { get; set; }

        /// <summary>
        /// 点击登录
        /// </summary>
        public string LoginLabel { get; set; }

        /// <summary>
        /// 点击注销
        /// </summary>
        public string LogoutLabel { get; set; }

        /// <summary>
        /// 单机版
        /// </summary>
        public string SingleRunLabel { get; set; }

        #endregion

        #region 主界面中间模块语言
        /// <summary>
        /// 文本机器码
        /// </summary>
        public string MacCodeLabel { get; set; }

        /// <summary>
        /// 文本激活码
        /// </summary>
        public string ActivateCodeLabel { get; set; }

        /// <summary>
        /// 按钮复制
        /// </summary>
        public string CopyButtonLabel { get; set; }

        /// <summary>
        /// 按钮粘贴
        /// </summary>
        public string PasteButtonLabel { get; set; }

        /// <summary>
        /// 按钮激活
        /// </summary>
        public string ActivateButtonLabel { get; set; }

        /// <summary>
        /// 自动更新
        /// </summary>
        public FunctionModel AutoUpdateFunction { get; set; }

        /// <summary>
        /// 锁定界面
        /// </summary>
        public FunctionModel LockIconFunction { get; set; }

        /// <summary>
        /// 解除锁定
        /// </summary>
        public FunctionModel UnLockIconFunction { get; set; }

        /// <summary>
        /// 全屏显示
        /// </summary>
        public FunctionModel FullScreenIconFunction { get; set; }

        /// <summary>
        /// 退出全屏
        /// </summary>
        public FunctionModel UnFullScreenIconFunction { get; set; }

        /// <summary>
        /// 关闭程序
        /// </summary>
        public FunctionModel TopCloseButton { get; set; }

        /// <summary>
        /// 程序最小化
        /// </summary>
        public FunctionModel TopMinButton { get; set; }

        /// <summary>
        /// 皮肤
        /// </summary>
        public FunctionModel SkinButton { get; set; }

        /// <summary>
        /// 更多
        /// </summary>
        public FunctionModel MoreButton { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public FunctionModel UserButton { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public FunctionModel LangButton { get; set; }

        /// <summary>
        /// 关于我们
        /// </summary>
        public FunctionModel AboutUsButton { get; set; }

        /// <summary>
        /// 切换用户
        /// </summary>
        public FunctionModel ExchangeUserButton { get; set; }

        /// <summary>
        /// 程序日志
        /// </summary>
        public FunctionModel LogFunction { get; set; }

        /// <summary>
        /// 探测区域管理
        /// </summary>
        public IconControlModel AreaFunction { get; set; }

        /// <summary>
        /// 探测点分布
        /// </summary>
        public IconControlModel MapFunction { get; set; }

        /// <summary>
        /// 统计报表
        /// </summary>
        public IconControlModel StatisticsReportFunction { get; set; }

        /// <summary>
        /// 历史查询
        /// </summary>
        public IconControlModel HistoryQueryFunction { get; set; }

        /// <summary>
        /// 维护管理
        /// </summary>
        public IconControlModel MaintainceFunction { get; set; }

        /// <summary>
        /// 联动管理
        /// </summary>
        public IconControlModel LinkManageFunction { get; set; }

        /// <summary>
        /// 网络设置
        /// </summary>
        public IconControlModel NetworkSetFunction { get; set; }

        /// <summary>
        /// 区域管理
        ///</summary>
        public IconControlModel AreaManageFunction { get; set; }

        /// <summary>
        /// 用户管理
        ///</summary>
        public IconControlModel UserManageFunction { get; set; }

        /// <summary>
        /// 收发短信
        ///</summary>
        public IconControlModel SendReceiveFunction { get; set; }

        /// <summary>
        /// 摄像设备
        /// </summary>
        public IconControlModel CameraManageFunction { get; set; }

        /// <summary>
        /// 用户短信
        /// </summary>
        public IconControlModel MessageUploadFunction { get; set; }

        /// <summary>
        /// 短信查询
        /// </summary>
        public IconControlModel MessageQueryFunction { get; set; }

        /// <summary>
        /// 设备管理
        /// </summary>
        public IconControlModel PortableManageFunction { get; set; }
        #endregion


        /// <summary>
        /// 左侧菜单图标及文本语言
        /// </summary>
        [XmlArrayItem("Mapper")]
        public List<NavigationIconMapper> NavigationIcons { get; set; }

        #region 右键菜单语言

        /// <summary>
        /// 取消声音
        /// </summary>
        public string MuteLabel { get; set; }
        #endregion

        #region 注册描述语言

        /// <summary>
        /// 激活码说明
        /// </summary>
        public string ActivationDescription { get; set; }

        #endregion

        #region 不合法的激活码语言

        /// <summary>
        /// 提示该激活码无效，软件拒绝启动！
        /// </summary>
        public string InvalidActivationCodeLabel { get; set; }

        #endregion


        /// <summary>
        /// 语言改变时引发的事件
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// Shared instance used by the views. ReloadData replaces it with a new object, so a
        /// reference taken earlier still points at the old texts.
        /// </summary>
        public static ShellLang Instance { get; private set; }

        /// <summary>
        /// Relative path. {0} takes the language code, so every language needs its own folder
        /// holding a ShellLang.xml.
        /// </summary>
        private static string path = @"Resources\LanguageData\{0}\ShellLang.xml";

        /// <summary>
        /// Runs once, on first use of any static member, so the first language is loaded and the
        /// handler is subscribed only once.
        /// </summary>
        static ShellLang()
        {
            // The starting language comes from the configuration.
            Instance = InfUtility.Deserialize<ShellLang>(string.Format(path, Infrastructure.Models.Configuration.Instance.CurrentLanguageCode));
            // The sender is expected to carry the new language code. Its ToString() result is used
            // as the folder name.
            InfMediator.LanguageChanged += (s, e) =>
            {
                InfUtility.SetProperties(InfUtility.Deserialize<ShellLang>(string.Format(path, s.ToString())), Instance);
                // Listeners are notified only after the new file has been read. Sender is null, so
                // handlers must read Instance rather than the sender.
                if (LanguageChanged != null)
                    LanguageChanged(null, EventArgs.Empty);
            };
        }

        /// <summary>
        /// Reads the file for langCode and makes it the shared instance. Calling it directly does
        /// not raise LanguageChanged.
        /// </summary>
        public static ShellLang ReloadData(string langCode)
        {
            ShellLang lang = InfUtility.Deserialize<ShellLang>(string.Format(path, langCode));
            Instance = lang;
            return lang;
        }
    }
}
