/*
 * Drives the user management screen and its operation log viewer. Users is the shared
 * PeopleMediator list, so edits and deletions here work on the same objects the login screen sees.
 * Search checks the date range, counts matching logs and asks the pager to refresh. PageChanged
 * and ChangeData load one page of logs into PageModels and fill in each log's login and role names
 * from Users.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Commands;
using Module.People.Models;
using Module.People.Views;
using System.Windows;
using System.Windows.Controls;

namespace Module.People.ViewModels
{
    public class UserManageViewModel : PeopleViewModelBase
    {
        /// <summary>
        /// Total number of logs in the current date range, set by Search and ChangeData for the
        /// pager.
        /// </summary>
        private int recordCount;
        /// <summary>
        /// 记录数
        /// </summary>
        public int RecordCount
        {
            get
            {
                return recordCount;
            }
            set
            {
                recordCount = value;
                this.RaisePropertyChanged("RecordCount");
            }
        }

        private DateTime startDate;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                this.RaisePropertyChanged("StartDate");
            }
        }

        private DateTime endDate;
        /// <summary>
        /// 结止时间
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                this.RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 当前页日志记录
        /// </summary>
        public ObservableCollection<Log> PageModels { get; set; }

        /// <summary>
        /// 所有的用户（同PeopleMediator中保持同步）
        /// </summary>
        public ObservableCollection<User> Users { get; set; }

        #region command

        /// <summary>
        ///  用户编辑
        /// </summary>
        public DelegateCommand<string> UserEditCommand { get; set; }

        /// <summary>
        ///  用户删除
        /// </summary>
        public DelegateCommand<string> UserDeleteCommand { get; set; }

        public DelegateCommand<DataPager> SearchCommand { get; set; }
        public DelegateCommand<DataPager> PageChangedCommand { get; set; }
        #endregion

        public UserManageViewModel()
        {
            // Both dates start at today's midnight, so the first search covers just today once the
            // end is stretched to 23:59:59.
            StartDate = DateTime.Now.Date;
            EndDate = DateTime.Now.Date;
            PageModels = new ObservableCollection<Log>();
            Users = PeopleMediator.Instance.Users;

            UserEditCommand = new DelegateCommand<string>(UserEdit);
            UserDeleteCommand = new DelegateCommand<string>(UserDelete);

            SearchCommand = new DelegateCommand<DataPager>(Search);

            PageChangedCommand = new DelegateCommand<DataPager>(PageChanged);
        }

        #region  Command Function

        /// <summary>
        /// 初始化DataGrid头文字
        /// </summary>
        /// <param name="dg"></param>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
                return;
            // Expects at least five columns in this fixed order, and indexing throws if the grid
            // has fewer.
            dg.Columns[0].Header = LangConfig.OpEmpLabel;
            dg.Columns[1].Header = LangConfig.OpRoleLabel;
            dg.Columns[2].Header = LangConfig.OpContentLabel;
            dg.Columns[3].Header = LangConfig.OpResultLabel;
            dg.Columns[4].Header = LangConfig.OpTimeLebal;
        }

        /// <summary>
        /// 弹出添加用户窗体
        /// </summary>
        public void UserAdd()
        {
            // Returns at once when CanUseable is false, as UserEdit and UserDelete also do.
            if (!this.CanUseable)
            {
                return;
            }

            UserOperateWindow window = new UserOperateWindow();

            window.WindowClosed += (s, e) =>
                {
                    // The sender's text is shown as a prompt when the window closes.
                    this.ShowPrompt(s.ToString());
                };

            window.ShowAddWindow();
        }

        /// <summary>
        /// 弹出用户编辑窗体
        /// </summary>
        /// <param name="strUserId"></param>
        public void UserEdit(string strUserId)
        {
            if (!this.CanUseable)
            {
                return;
            }

            // The id arrives as text from the command parameter. A non-numeric string throws
            // FormatException, and a null string converts to 0.
            int userId = Convert.ToInt32(strUserId);
            User editUser = Users.FirstOrDefault(v => v.UserId == userId);

            // An id that matches no user opens nothing.
            if (editUser != null)
            {
                UserOperateWindow window = new UserOperateWindow();

                window.WindowClosed += (s, e) =>
                    {
                        this.ShowPrompt(s.ToString());
                    };

                window.ShowEditWindow(editUser);
            }
        }

        private void UserDelete(string strUserId)
        {
            if (!this.CanUseable)
            {
                return;
            }

            int userId = Convert.ToInt32(strUserId);
            User deleteUser = Users.FirstOrDefault(v => v.UserId == userId);

            if (deleteUser != null)
            {
                // The check compares UserId, so deleting the account currently in User.Current is
                // refused before any confirmation is shown.
                if (User.Current.UserId == deleteUser.UserId)
                {
                    this.ShowPrompt("登录用户不能删除自己");
                    return;
                }
                MessageBoxWindow mbw = new MessageBoxWindow(new MessageBoxViewModel()
                    {
                        ParentWindow = this.CurrentWindow,
                        MessageBoxText = "确认要删除此用户吗？此删除不可恢复!",
                        MsgBoxBtnType = InfMessageBoxButton.OKCancel
                    });
                mbw.ShowDialog();
                // Only OK in the modal dialog lets the delete go ahead. The user is then deleted
                // in the database, removed from the shared list and the success prompt is shown,
                // without checking the repository's return value.
                if (mbw.Result == InfMessageBoxResult.OK)
                {
                    PeopleMediator.Instance.Repositry.DeleteUser(deleteUser.UserId);
                    Users.Remove(deleteUser);
                    this.ShowPrompt("删除用户成功!");
                }
            }
        }

        public void Search(DataPager dataPager)
        {
            // A start date later than the end date stops the search before any query runs.
            if (StartDate > EndDate)
            {
                this.ShowPrompt("开始日期不能大于截止日期");
                return;
            }
            MessageBoxWindow mbw = new MessageBoxWindow(new MessageBoxViewModel()
                {
                    ParentWindow = this.CurrentWindow,
                    MessageBoxText = this.InfLang.ProcessingLabel
                });
            // The dialog is non-modal, so the processing message stays visible while the count and
            // page refresh run, and is then closed.
            mbw.Show();
            // The end date is stretched to 23:59:59 of that day. For example, with StartDate and
            // EndDate on the same day, the query runs from 00:00:00 to 23:59:59 of that day.
            RecordCount = InfMediator.Instance.Repository.GetLogCount(StartDate.Date, EndDate.Date.Add(new TimeSpan(23, 59, 59)));
            dataPager.RefreshDataPage();
            mbw.Close();
            if (this.RecordCount == 0)
            {
                this.ShowPrompt("没有数据");
            }
        }

        public void PageChanged(DataPager dataPager)
        {
            // Cleared first so a page never mixes rows from the previous page.
            this.PageModels.Clear();
            // The offset is (PageIndex - 1) * PageSize, so PageIndex counts from 1. For example,
            // page 3 with size 20 skips 40 logs and takes 20.
            IEnumerable<Log> logs = InfMediator.Instance.Repository.GetLogs(StartDate.Date, EndDate.Date.Add(new TimeSpan(23, 59, 59)), (dataPager.PageIndex - 1) * dataPager.PageSize, dataPager.PageSize);

            foreach (Log item in logs)
            {
                User user = Users.FirstOrDefault(v => v.UserId == item.UserId);
                // Logs whose UserId matches no current user keep their own LoginName and RoleName.
                if (user != null)
                {
                    item.LoginName = user.LoginName;
                    item.RoleName = user.Role.RoleName;
                }
                PageModels.Add(item);
            }
        }

        /// <summary>
        /// 翻页定位
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        public void ChangeData(int pageIndex, int pageSize)
        {
            // Works like PageChanged but takes the page index and size directly, and also recounts
            // RecordCount over the same range, so one call refreshes both the total and the page.
            this.PageModels.Clear();
            TimeSpan ts = new TimeSpan(23, 59, 59);
            DateTime endDateTime = EndDate.Date.Add(ts);
            this.RecordCount = InfMediator.Instance.Repository.GetLogCount(StartDate.Date, endDateTime);
            IEnumerable<Log> logs = InfMediator.Instance.Repository.GetLogs(StartDate.Date, endDateTime, (pageIndex - 1) * pageSize, pageSize);

            foreach (Log item in logs)
            {
                User user = Users.FirstOrDefault(v => v.UserId == item.UserId);
                if (user != null)
                {
                    item.LoginName = user.LoginName;
                    item.RoleName = user.Role.RoleName;
                }
                PageModels.Add(item);
            }
        }

        #endregion
    }
}
