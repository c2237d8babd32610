/*
 * Implements IRepositry for the user table by running the SQL texts from Configuration.Instance.
 * It passes the parameter prefix and column maps so that user properties become query parameters
 * and result columns become User properties.
 */
using DbAccess;
using Module.People.Models;
using System.Collections.Generic;

namespace Module.People.Repository
{
    /// <summary>
    /// 操作数据库
    /// </summary>
    public class DbRepositry : IRepositry
    {
        /// <summary>
        /// 配置实例
        /// </summary>
        private readonly Configuration config;

        public DbRepositry()
        {
            // Configuration.Instance is read once here, so if the configuration failed to load
            // this field holds null.
            config = Configuration.Instance;
        }

        public IEnumerable<User> GetUsers()
        {
            return new Selector<User>(config.UserMaps).Execute(config.SelectUserQuery);
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public int InsertUser(User user)
        {
            int res = DbAccess.NonQueryExecuter.Execute(config.InsertUserQuery, config.DataBaseParameterPrefix, user, config.UserMaps);

            int lastUserId = 0;
            // Only a result of exactly 1 triggers the id lookup, and any other result makes the
            // method return 0. For example, res 0 gives 0, while res 1 gives the value returned by
            // SelectLastUserIdQuery.
            if (res == 1)
            {
                lastUserId = ScalarExecuter.Execute<int>(config.SelectLastUserIdQuery);
            }

            return lastUserId;
        }

        /// <summary>
        /// 删除一条用户数据
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int DeleteUser(int userId)
        {
            return NonQueryExecuter.Execute(config.DeleteUserQuery, userId);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public int UpdateUser(User user)
        {
            return NonQueryExecuter.Execute(config.UpdateUserQuery, config.DataBaseParameterPrefix, user, config.UserMaps);
        }
    }
}
