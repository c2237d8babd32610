/*
 * Role entry that pairs a numeric id with a display name, and both setters raise property-change
 * notifications.
 */
using Infrastructure;
using Infrastructure.Models;

namespace Module.People.Models
{
    public class Role : ModelBase
    {
        private int roleId;
        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleId
        {
            get
            {
                return roleId;
            }
            set
            {
                roleId = value;
                this.RaisePropertyChanged("RoleId");
            }
        }

        private string roleName;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get
            {
                return roleName;
            }
            set
            {
                roleName = value;
                // This notification lets bound views show the new text when PeopleMediator
                // rewrites RoleName after a language change.
                this.RaisePropertyChanged("RoleName");
            }
        }
    }//class
}//ns
