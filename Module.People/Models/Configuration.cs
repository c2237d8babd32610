/*
 * Holds the People module's settings: login screen background and logo locations, the SQL
 * statements and parameter prefix for the user table, and the column-to-property maps the
 * repository uses. The static constructor loads one shared Instance from the XML file at Path the
 * first time the type is used. After a successful login, LoginViewModel changes LastLoginName and
 * writes Instance back to the same Path.
 */
using System.IO;
using DbAccess;
using Infrastructure;
using System.Collections.Generic;

namespace Module.People.Models
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Relative path with backslash separators. Both the load here and the save after login use
        /// it, so changing it moves both.
        /// </summary>
        public static string Path = "Resources\\Config\\PeopleConfiguration.xml";

        #region 属性

        /// <summary>
        /// 公共页记住的上一次登录名
        /// </summary>
        public string LastLoginName { get; set; }

        /// <summary>
        /// 登录画面背景地址
        /// </summary>
        public string LoginBackgroundUri { get; set; }

        /// <summary>
        /// 登录界面Logo地址
        /// </summary>
        public string LoginLogoUri { get; set; }

        /// <summary>
        /// 查询所有User表中数据
        /// </summary>
        public string SelectUserQuery { get; set; }

        /// <summary>
        /// 插入一条用户数据
        /// </summary>
        public string InsertUserQuery { get; set; }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public string DeleteUserQuery { get; set; }

        /// <summary>
        /// 操作数据库中一条数据
        /// </summary>
        public string UpdateUserQuery { get; set; }

        /// <summary>
        /// 查询插入的上一条数据的主键
        /// </summary>
        public string SelectLastUserIdQuery { get; set; }

        /// <summary>
        /// 传参数据库里面的参数前缀
        /// </summary>
        public string DataBaseParameterPrefix { get; set; }

        /// <summary>
        /// 用户表数据库列与类属性的映射
        /// </summary>
        public List<PropertyColumnMap> UserMaps { get; set; }

        #endregion

        public static Configuration Instance { get; private set; }

        static Configuration()
        {
            try
            {
                Instance = InfUtility.Deserialize<Configuration>(Path);
            }
            catch (System.Exception e)
            {
                // A failed load is only logged, so Instance stays null and nothing retries the
                // load.
                InfUtility.WriteExpLog(e);
            }
        }
    }
}
