/*
 * User data access: list, insert, delete by ID and update. SaveUser treats a 0 result from
 * InsertUser or UpdateUser as failure.
 */
using Module.People.Models;
using System.Collections.Generic;

namespace Module.People.Repository
{
    /// <summary>
    /// 用户数据访问
    /// </summary>
    public interface IRepositry
    {
        IEnumerable<User> GetUsers();

        /// <summary>
        /// 插入一条数据，返回新用户的主键，失败时为0
        /// </summary>
        int InsertUser(User user);

        int DeleteUser(int userId);

        int UpdateUser(User user);
    }
}
