/*
 * Backs the login screen. The constructor preselects the user whose LoginName matches the saved
 * LastLoginName, or else the first user, and fills the password only when that user remembers it.
 * RememberPwd and AutoLogin keep the two check boxes consistent with each other. Authenticate
 * checks the typed password against the in-memory users, sets User.Current, marks the application
 * logged in, saves the user's flags in the background and stores the login name in the
 * configuration file.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure;
using Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Module.People.Models;
using System.Windows;

namespace Module.People.ViewModels
{
    /// <summary>
    /// 登录ViewModel
    /// </summary>
    public class LoginViewModel : PeopleViewModelBase
    {
        /// <summary>
        /// 当前用户
        /// </summary>
        private User loginUser;

        /// <summary>
        /// 用户输入密码
        /// </summary>
        private string password;

        /// <summary>
        /// 是否记住密码
        /// </summary>
        private bool isRememberPWD;

        /// <summary>
        /// 是否自动登录
        /// </summary>
        private bool isAutoLogin;

        #region 属性

        /// <summary>
        /// 所有用户信息
        /// </summary>
        public ObservableCollection<User> AvailableUsers { get; set; }

        /// <summary>
        /// 当前会话用户
        /// </summary>
        public User LoginUser
        {
            get { return loginUser; }
            set
            {
                loginUser = value;
                this.RaisePropertyChanged("LoginUser");
            }
        }

        /// <summary>
        /// 输入密码
        /// </summary>
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// 记住密码
        /// </summary>
        public bool IsRememberPWD
        {
            get { return isRememberPWD; }
            set
            {
                isRememberPWD = value;
                this.RaisePropertyChanged("IsRememberPWD");
            }
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        public bool IsAutoLogin
        {
            get { return isAutoLogin; }
            set
            {
                isAutoLogin = value;
                this.RaisePropertyChanged("IsAutoLogin");
            }
        }

        public DelegateCommand<object> LoginNameChangedCommand { get; private set; }

        #endregion

        public LoginViewModel()
        {
            LoginNameChangedCommand = new DelegateCommand<object>(LoginNameChanged);

            // This is the same collection instance as PeopleMediator.Users, so users added or
            // removed there appear here without reloading.
            AvailableUsers = PeopleMediator.Instance.Users;

            #region LoginUser 预登录用户

            //预登录用户来配置文件中读取的 configuration.LastLoginName
            if (AvailableUsers.Any())
            {
                // Only reached when at least one user exists. With an empty list, LoginUser and
                // Password keep their null defaults.
                string lastUserName = Configuration.Instance.LastLoginName;
                User user = AvailableUsers.FirstOrDefault(u => u.LoginName == lastUserName);
                if (user != null)
                {
                    //登录界面
                    LoginUser = user;
                    //是否记住密码
                    if (user.IsRememberPWD)
                    {
                        this.Password = user.Password;
                    }
                    else
                    {
                        this.Password = "";
                    }

                    IsRememberPWD = user.IsRememberPWD;
                    IsAutoLogin = user.IsAutoLogin;
                }
                else
                {
                    // No saved name matched, so the first user is selected with an empty password,
                    // and IsRememberPWD and IsAutoLogin stay false.
                    this.Password = "";
                    //默认选中第一个用户
                    LoginUser = AvailableUsers.First();
                }
            }

            #endregion

        }

        /// <summary>
        /// 改变登录用户命令
        /// </summary>
        /// <param name="obj"></param>
        private void LoginNameChanged(object obj)
        {
            // Anything other than a User, including null, is ignored and the current inputs stay
            // unchanged.
            User user = obj as User;
            if (user != null)
            {
                // The flags are copied first because the password choice below reads
                // IsRememberPWD, which now holds the selected user's setting.
                this.IsRememberPWD = user.IsRememberPWD;
                this.IsAutoLogin = user.IsAutoLogin;
                //更新记住密码
                if (IsRememberPWD)
                {
                    this.Password = user.Password;
                }
                else
                {
                    this.Password = "";
                }
            }
        }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public void RememberPwd()
        {
            // Clearing remember-password also clears auto-login. Together with AutoLogin this
            // keeps auto-login implying remember-password; for example, unticking remember while
            // auto-login is on leaves both false.
            if (!this.IsRememberPWD)
            {
                this.IsAutoLogin = false;
            }
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        public void AutoLogin()
        {
            // Turning auto-login on forces remember-password on, while turning it off leaves
            // remember-password as it was.
            if (this.IsAutoLogin)
            {
                this.IsRememberPWD = true;
            }
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <returns></returns>
        public AuthenticationResult Authenticate()
        {
            // An empty password is rejected before any lookup and returns PWDError, the same
            // result as a wrong password.
            if (Password.Equals(""))
            {
                this.ShowPrompt(LangConfig.EnterPwdLabel);
                return AuthenticationResult.PWDError;
            }

            // Looks the user up again by name and takes the first match, so with duplicate login
            // names only the first one in the list is checked.
            var user = AvailableUsers.FirstOrDefault(u => u.LoginName == LoginUser.LoginName);

            if (user == null)
            {
                this.ShowPrompt(LangConfig.UserNotExistLabel);
                return AuthenticationResult.UserNotExist;
            }

            //密码相等
            if (Password.Equals(user.Password))
            {
                // The role link is refreshed at login, and IsAdmin is set true exactly when the
                // linked role's RoleId is 1.
                user.Role = PeopleMediator.Instance.Roles.FirstOrDefault(v => v.RoleId == user.RoleId);
                //是否是管理员(索引)
                user.IsAdmin = user.Role.RoleId == 1;
                //是否记住密码
                user.IsRememberPWD = this.IsRememberPWD;
                //是否自动登录
                user.IsAutoLogin = this.IsAutoLogin;

                User.Current = user;

                InfMediator.Instance.IsLogin = true;


                // Runs the database update on a thread-pool task that is not awaited. Authenticate
                // therefore returns Pass before the save finishes, and any failure inside the task
                // is not seen here.
                Task.Factory.StartNew(() =>
                    {
                        //更新用户数据
                        PeopleMediator.Instance.Repositry.UpdateUser(user);
                    });


                //配置文件中更新当前登录用户
                Configuration.Instance.LastLoginName = LoginUser.LoginName;
                // Writes the whole configuration back so the next start preselects this user.
                InfUtility.Serialize(Configuration.Instance, Configuration.Path);
            }
            else
            {
                this.ShowPrompt(LangConfig.ErrorPwdLabel);
                return AuthenticationResult.PWDError;
            }

            return AuthenticationResult.Pass;
        }
    }
}
