/*
 * Shared holder of the module's repository and its user and role lists, created once by the static
 * constructor. Roles are built from the language texts and users are loaded from the database,
 * with each user linked to its Role by RoleId. The login and user management view models bind to
 * these same collection instances.
 */
using Infrastructure;
using Module.People.Models;
using Module.People.Repository;
using System.Collections.ObjectModel;
using System.Linq;

namespace Module.People
{
    public class PeopleMediator
    {
        public static PeopleMediator Instance { get; private set; }

        /// <summary>
        /// 数据库访问
        /// </summary>
        public IRepositry Repositry { get; private set; }

        /// <summary>
        /// 当前所有的用户数据
        /// </summary>
        public ObservableCollection<User> Users { get; set; }

        /// <summary>
        /// 所有角色
        /// </summary>
        public ObservableCollection<Role> Roles { get; set; }

        static PeopleMediator()
        {
            Instance = new PeopleMediator();
        }

        public PeopleMediator()
        {
            Repositry = new DbRepositry();
            Users = new ObservableCollection<User>();
            Roles = new ObservableCollection<Role>();

            //填充角色表
            foreach (var item in PeopleLang.Instance.RoleNames)
            {
                Roles.Add(new Role() { RoleId = item.Key, RoleName = item.Value });
            }

            //填充用户表
            foreach (var user in Repositry.GetUsers())
            {
                //绑定角色
                user.Role = Roles.FirstOrDefault(v => v.RoleId == user.RoleId);
                Users.Add(user);
            }

            PeopleLang.LanguageChanged += (sender, e) =>
                {
                    for (int i = 0; i < Roles.Count; i++)
                    {
                        // Roles are matched by position, not by RoleId, so the new RoleNames list
                        // must hold the roles in the same order and count as when Roles was
                        // filled.
                        Roles[i].RoleName = PeopleLang.Instance.RoleNames[i].Value;
                    }
                };
        }
    }
}
