/*
 * Backs the add/edit user form. The constructor prepares an empty user with the first role, and
 * LoadUser switches to editing a copy of an existing user. SaveUser resolves the role, then either
 * inserts the copy and adds it to the shared user list, or updates the repository and copies the
 * edited fields back to the original.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Module.People.Models;

namespace Module.People.ViewModels
{
    /// <summary>
    /// 添加/修改用户ViewModel
    /// </summary>
    public class UserOperateViewModel : PeopleViewModelBase
    {
        /// <summary>
        /// 被修改的用户（添加时为空）
        /// </summary>
        private User editUser;

        private User currentUser;
        /// <summary>
        /// 窗体中编辑的用户数据
        /// </summary>
        public User CurrentUser
        {
            get { return currentUser; }
            private set
            {
                currentUser = value;
                this.RaisePropertyChanged("CurrentUser");
            }
        }

        /// <summary>
        /// 所有角色
        /// </summary>
        public ObservableCollection<Role> Roles { get; private set; }

        public UserOperateViewModel()
        {
            Roles = PeopleMediator.Instance.Roles;
            // FirstOrDefault gives role ID 0 when there are no roles.
            CurrentUser = new User() { RoleId = Roles.Select(v => v.RoleId).FirstOrDefault() };
            this.WindowTitle = LangConfig.AddUserLabel;
        }

        /// <summary>
        /// 修改用户：在副本中编辑，保存时写回
        /// </summary>
        /// <param name="user"></param>
        public void LoadUser(User user)
        {
            editUser = user;
            // Editing a separate copy leaves the listed user unchanged until an update succeeds;
            // Role is not copied because SaveUser sets it from RoleId.
            CurrentUser = new User()
            {
                UserId = user.UserId,
                LoginName = user.LoginName,
                UserName = user.UserName,
                Password = user.Password,
                RoleId = user.RoleId,
                IsRememberPWD = user.IsRememberPWD,
                IsAutoLogin = user.IsAutoLogin
            };
            this.WindowTitle = LangConfig.EditUserLabel;
        }

        /// <summary>
        /// 保存用户（添加时加入用户列表），返回结果信息
        /// </summary>
        /// <returns></returns>
        public string SaveUser()
        {
            // Role is looked up from RoleId on every save; an ID with no match sets Role to null.
            CurrentUser.Role = Roles.FirstOrDefault(v => v.RoleId == CurrentUser.RoleId);
            if (editUser == null)
            {
                CurrentUser.UserId = PeopleMediator.Instance.Repositry.InsertUser(CurrentUser);
                // A 0 key from InsertUser means failure, so the user is not added to the list and
                // the add-failed text is returned.
                if (CurrentUser.UserId == 0)
                {
                    return LangConfig.AddUserFailedLabel;
                }
                PeopleMediator.Instance.Users.Add(CurrentUser);
                return LangConfig.AddUserSucceedLabel;
            }

            if (PeopleMediator.Instance.Repositry.UpdateUser(CurrentUser) == 0)
            {
                return LangConfig.EditUserFailedLabel;
            }
            // Only the login name, user name, password and role are written back to the original.
            editUser.LoginName = CurrentUser.LoginName;
            editUser.UserName = CurrentUser.UserName;
            editUser.Password = CurrentUser.Password;
            editUser.RoleId = CurrentUser.RoleId;
            editUser.Role = CurrentUser.Role;
            return LangConfig.EditUserSucceedLabel;
        }
    }
}
