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
            LoginName = User.Current.LoginName;
            this.WindowTitle = LangConfig.UnLockLabel;
        }
	}//class
}// ns
