using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Infrastructure;

namespace Module.People.Models
{
    /// <summary>
    /// 语言类，属性与xml文档中的结点一致，用于动态语言切换
    /// </summary>
    public class PeopleLang
    {
        #region 动态语言属性

        /// <summary>
        /// 界面语言改变事件
        /// </summary>
        public static event EventHandler LanguageChanged;
        /// <summary>
        /// 当前区域语言资源对象
        /// </summary>
        public static PeopleLang Instance { get; private set; }
        /// <summary>
        /// 登录（窗体标题与按钮）
        /// </summary>
        public string LoginLabel { get; set; }
        /// <summary>
        /// 登录名标签
        /// </summary>
        public string LoginNameLabel { get; set; }
        /// <summary>
        /// 用户名称标签
        /// </summary>
        public string UserNameLabel { get; set; }
        /// <summary>
        /// 密码标签
        /// </summary>
        public string PasswordLabel { get; set; }
        /// <summary>
        /// 角色标签
        /// </summary>
        public string RoleLabel { get; set; }
        /// <summary>
        /// 记住密码标签
        /// </summary>
        public string RememberPwdLabel { get; set; }
        /// <summary>
        /// 自动登录标签
        /// </summary>
        public string AutoLoginLabel { get; set; }
        /// <summary>
        /// 请输入密码提示
        /// </summary>
        public string EnterPwdLabel { get; set; }
        /// <summary>
        /// 用户不存在提示
        /// </summary>
        public string UserNotExistLabel { get; set; }
        /// <summary>
        /// 密码错误提示
        /// </summary>
        public string ErrorPwdLabel { get; set; }
        /// <summary>
        /// 解锁（窗体标题与按钮）
        /// </summary>
        public string UnLockLabel { get; set; }
        /// <summary>
        /// 用户列表标签
        /// </summary>
        public string UserListLabel { get; set; }
        /// <summary>
        /// 编辑按钮标签
        /// </summary>
        public string EditLabel { get; set; }
        /// <summary>
        /// 删除按钮标签
        /// </summary>
        public string DeleteLabel { get; set; }
        /// <summary>
        /// 添加用户标签
        /// </summary>
        public string AddUserLabel { get; set; }
        /// <summary>
        /// 修改用户标签
        /// </summary>
        public string EditUserLabel { get; set; }
        /// <summary>
        /// 添加用户成功提示
        /// </summary>
        public string AddUserSucceedLabel { get; set; }
        /// <summary>
        /// 修改用户成功提示
        /// </summary>
        public string EditUserSucceedLabel { get; set; }
        /// <summary>
        /// 添加用户失败提示
        /// </summary>
        public string AddUserFailedLabel { get; set; }
        /// <summary>
        /// 修改用户失败提示
        /// </summary>
        public string EditUserFailedLabel { get; set; }
        /// <summary>
        /// 操作日志标签
        /// </summary>
        public string OperateLogLabel { get; set; }
        /// <summary>
        /// 开始日期标签
        /// </summary>
        public string StartDateLabel { get; set; }
        /// <summary>
        /// 截止日期标签
        /// </summary>
        public string EndDateLabel { get; set; }
        /// <summary>
        /// 操作人列标题
        /// </summary>
        public string OpEmpLabel { get; set; }
        /// <summary>
        /// 角色列标题
        /// </summary>
        public string OpRoleLabel { get; set; }
        /// <summary>
        /// 操作内容列标题
        /// </summary>
        public string OpContentLabel { get; set; }
        /// <summary>
        /// 操作结果列标题
        /// </summary>
        public string OpResultLabel { get; set; }
        /// <summary>
        /// 操作时间列标题
        /// </summary>
        public string OpTimeLebal { get; set; }
        /// <summary>
        /// 角色名称，Key为角色ID（1为管理员）
        /// </summary>
        [XmlArrayItem(ElementName = "Mapper")]
        public List<Mapper<int, string>> RoleNames { get; set; }

        #endregion 动态语言属性

        #region 构造函数

        /// <summary>
        /// 语言文件路径，占位符为语言代码
        /// </summary>
        static string path = "Resources\\LanguageData\\{0}\\PeopleLang.xml";

        /// <summary>
        /// 载入当前语言的文件（失败只记录），之后随全局语言切换重新载入并通知
        /// </summary>
        static PeopleLang()
        {
            try
            {
                Instance = InfUtility.Deserialize<PeopleLang>(string.Format(path, Infrastructure.Models.Configuration.Instance.CurrentLanguageCode));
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
        /// <param name="langCode"></param>
        public static PeopleLang ReloadData(string langCode)
        {
            Instance = InfUtility.Deserialize<PeopleLang>(string.Format(path, langCode));
            return Instance;
        }

        #endregion 构造函数
    }
}
