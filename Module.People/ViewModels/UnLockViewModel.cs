/*
 * Lock screen model that shows the current user's login name and unlocks only when the typed
 * password equals User.Current.Password.
 */
using Infrastructure;
using Module.People.Models;

namespace Module.People.ViewModels
{
    /// <summary>
    /// 锁屏ViewModel
    /// </summary>
    public class UnLockViewModel : PeopleViewModelBase
    {
        private string loginName;

        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        public UnLockViewModel()
        {
            // Requires User.Current to be set, which Authenticate does on a successful login. The
            // window title is read once here and is not refreshed on a language change.
            LoginName = User.Current.LoginName;
            this.WindowTitle = LangConfig.UnLockLabel;
        }

        /// <summary>
        /// 输入的解锁密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 解锁：密码与当前用户的相同时为真，否则提示密码错误
        /// </summary>
        /// <returns></returns>
        public bool UnLock()
        {
            if (Password == User.Current.Password)
            {
                return true;
            }
            this.ShowPrompt(LangConfig.ErrorPwdLabel);
            return false;
        }
	}//class
}// ns
