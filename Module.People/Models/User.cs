/*
 * Bindable user record whose property setters raise change notifications, plus a static
 * current-user slot. Assigning Current also pushes the user's ID into
 * InfMediator.Instance.EmployeeId for the operation log. It then raises CurrentUserChanged with
 * the new user as sender, so listeners follow the logged-in user.
 */
using System;
using Infrastructure;
using Infrastructure.Models;

namespace Module.People.Models
{
    public class User : ModelBase
    {
        /// <summary>
        /// 当前用户改变事件
        /// </summary>
        public static event EventHandler CurrentUserChanged;

        /// <summary>
        /// Backing field of Current; reading Current before any assignment gives null.
        /// </summary>
        private static User current;
        /// <summary>
        /// 当前登录用户，改变时通知并记下操作日志的用户ID
        /// </summary>
        public static User Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
                // EmployeeId is updated before CurrentUserChanged fires, so handlers already see
                // the new ID on the mediator.
                InfMediator.Instance.EmployeeId = value.UserId;
                if (CurrentUserChanged != null)
                {
                    CurrentUserChanged(value, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// UserId stays 0 on a new User until the repository's insert assigns the new key.
        /// </summary>
        private int userId;
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
                // Each setter raises PropertyChanged with its own property name even when the
                // value is unchanged, so bindings refresh on every assignment.
                this.RaisePropertyChanged("UserId");
            }
        }

        private string userName;
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
                this.RaisePropertyChanged("UserName");
            }
        }

        private string loginName;
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName
        {
            get
            {
                return loginName;
            }
            set
            {
                loginName = value;
                this.RaisePropertyChanged("LoginName");
            }
        }

        private string password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// RoleId and Role are stored separately; setting one does not update the other, so callers
        /// such as SaveUser assign both.
        /// </summary>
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

        private Role role;
        /// <summary>
        /// 角色
        /// </summary>
        public Role Role
        {
            get
            {
                return role;
            }
            set
            {
                role = value;
                this.RaisePropertyChanged("Role");
            }
        }

        /// <summary>
        /// IsAdmin is a stored flag and is not derived from RoleId in this class.
        /// </summary>
        private bool isAdmin;
        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                return isAdmin;
            }
            set
            {
                isAdmin = value;
                this.RaisePropertyChanged("IsAdmin");
            }
        }

        /// <summary>
        /// IsAutoLogin and IsRememberPWD are independent stored flags; setting one does not change
        /// the other.
        /// </summary>
        private bool isAutoLogin;
        /// <summary>
        /// 是否自动登录
        /// </summary>
        public bool IsAutoLogin
        {
            get
            {
                return isAutoLogin;
            }
            set
            {
                isAutoLogin = value;
                this.RaisePropertyChanged("IsAutoLogin");
            }
        }

        private bool isRememberPWD;
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool IsRememberPWD
        {
            get
            {
                return isRememberPWD;
            }
            set
            {
                isRememberPWD = value;
                this.RaisePropertyChanged("IsRememberPWD");
            }
        }
    }//class
}//ns
