/*
 * Backs the main shell window. It shows the trial days left, a clock, the logged-in user name, the
 * alarm count with a red badge, and toggles for the alarm bell, full screen and screen lock. The
 * constructor reads shared singletons: InfMediator for expiry and alarm count, SensorMediator for
 * the bell flag, User for the login name and Mediator for the navigation icons. It also subscribes
 * to their change events so the bound properties follow them. ChangeContentView asks the Prism
 * region manager to show a view in ContentRegion and moves the highlight among Mediator's
 * NavIcons, tracked through Mediator.Instance.CurrentIconMapper. The toggle methods read a
 * property the view has already set (IsTurnOn, IsFull, IsLock) and then apply that change to the
 * window or the sensor layer.
 */
#region

using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Module.Sensor;
using Module.Sensor.Handlers;
using Module.Sensor.Views;
using Module.Sensor.ViewModels;
using Shell.Models;
using Module.People.Models;
using System.Windows.Controls;

using System;
using System.Windows.Threading;
using Shell.Views;
using System.Timers;

#endregion

namespace Shell.ViewModels
{
    /// <summary>
    /// The main shell view model.
    /// </summary>
    public class ShellViewModel : ShellViewModelBase
    {
        #region Constructors

        //调用构造函数
        public ShellViewModel(IRegionManager regionManager)
        {
            // Kept for ChangeContentView and the privilege methods, which all work through the
            // "ContentRegion" region.
            this.regionManager = regionManager;
            RemainDayVisibility = System.Windows.Visibility.Collapsed;
            // Runs only once, so the trial banner reflects the expiry date as it was at
            // construction.
            CalculateRemainDayCount();

            // Seeded from the shared bell flag so the toggle starts in the real state;
            // IsOpenAlarmVoice writes it back.
            IsTurnOn = SensorMediator.Instance.IsTurnOnBell;

            // The lock button starts visible; LockScreen collapses it while the screen is locked
            // and restores it on a successful unlock.
            LockVisibility = Visibility.Visible;
            AlarmRedVisibility = Visibility.Collapsed;

            // Recomputed on every alarm count change: a count of 0 hides the red badge and any
            // other count, such as 3, shows it, and the number is copied into AlarmCount for
            // display.
            InfMediator.AlarmCountChanged += delegate
                                                 {
                                                     if (InfMediator.Instance.AlarmCount == 0)
                                                     {
                                                         AlarmRedVisibility = Visibility.Collapsed;
                                                     }
                                                     else
                                                     {
                                                         AlarmRedVisibility = Visibility.Visible;
                                                     }
                                                     AlarmCount = InfMediator.Instance.AlarmCount;
                                                 };

            // Called once directly so CurrentTime has text at once, instead of staying null until
            // the first tick two seconds later.
            RefreshCurrentTime();
            // A System.Timers.Timer raises Elapsed on a thread-pool thread every 2000 ms; because
            // the display shows only minutes, the shown time lags a real minute change by at most
            // about two seconds.
            var timer = new System.Timers.Timer
                            {
                                Interval = 2000
                            };
            timer.Elapsed += (sender, e) => RefreshCurrentTime();
            timer.Start();

            // 切换内容区域视图
            ChangeContentViewCommand = new DelegateCommand<string>(ChangeContentView);

            // 导航图标集合
            NavIcons = Mediator.Instance.NavIcons;

            // 当前登录用户名
            CurrentLoginName = User.Current.LoginName;

            // Keeps the displayed login name in step when another user logs in.
            User.CurrentUserChanged += delegate
                                           {
                                               CurrentLoginName = User.Current.LoginName;
                                           };

            // Preselects the first navigation icon as current (null if NavIcons is empty); its
            // RectVisibility is left untouched here.
            Mediator.Instance.CurrentIconMapper = Mediator.Instance.NavIcons.FirstOrDefault();
        }
        #endregion

        #region Properties
        /// <summary>
        /// 试用期剩余天数可见性
        /// </summary>
        public Visibility RemainDayVisibility
        {
            get
            {
                return remainDayVisibility;
            }
            set
            {
                remainDayVisibility = value;
                RaisePropertyChanged("RemainDayVisibility");
            }
        }
        private Visibility remainDayVisibility;

        /// <summary>
        /// 试用期剩余天数
        /// </summary>
        public int RemainDayCount
        {
            get
            {
                return remainDayCount;
            }
            set
            {
                remainDayCount = value;
                RaisePropertyChanged("RemainDayCount");
            }
        }
        private int remainDayCount;

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public string CurrentLoginName
        {
            get
            {
                return currentLoginName;
            }
            set
            {
                currentLoginName = value;
                RaisePropertyChanged("CurrentLoginName");
            }
        }
        private string currentLoginName;

        /// <summary>
        /// 当前时间
        /// </summary>
        public string CurrentTime
        {
            get
            {
                return currentTime;
            }
            set
            {
                currentTime = value;
                RaisePropertyChanged("CurrentTime");
            }
        }
        private string currentTime;

        /// <summary>
        /// Bound bell toggle; IsOpenAlarmVoice reads it after the view has flipped it.
        /// </summary>
        public bool IsTurnOn 
        {
            get {

                return isTurnOn;
            }
            set {
                isTurnOn = value;
                RaisePropertyChanged("IsTurnOn");
            }
        }
        private bool isTurnOn;

        public int AlarmCount
        {
            get
            {
                return alarmCount;
            }
            set
            {
                alarmCount = value;
                RaisePropertyChanged("AlarmCount");
            }
        }
        private int alarmCount;

        /// <summary>
        /// Visible while InfMediator reports a nonzero alarm count, Collapsed at zero.
        /// </summary>
        public Visibility AlarmRedVisibility 
        {

            get
            {
                return alarmRedVisibility;
            }
            set
            {
                alarmRedVisibility = value;
                RaisePropertyChanged("AlarmRedVisibility");
            }
        }
        private Visibility alarmRedVisibility;

        public Visibility LockVisibility
        {

            get
            {
                return lockVisibility;
            }
            set
            {
                lockVisibility = value;
                RaisePropertyChanged("LockVisibility");
            }
        }
        private Visibility lockVisibility;

        
        /// <summary>
        /// Bound lock toggle; LockScreen branches on its value after the view has changed it.
        /// </summary>
        public bool IsLock
        {
            get
            {
                return isLock;
            }
            set
            {
                isLock = value;
                RaisePropertyChanged("IsLock");
            }
        }
        private bool isLock;

        public bool IsFull
        {
            get
            {
                return isFull;
            }
            set
            {
                isFull = value;
                RaisePropertyChanged("IsFull");
            }
        }
        private bool isFull;

        /// <summary>
        /// 导航到指定视图的命令
        /// </summary>
        public DelegateCommand<string> ChangeContentViewCommand { get; private set; }

        /// <summary>
        /// 导航视图按钮集合
        /// </summary>
        public ObservableCollection<NavigationIconMapper> NavIcons { get; set; }

        #endregion

        #region Fields
        private readonly IRegionManager regionManager;
        #endregion

        #region Methods

        /// <summary>
        /// 计算试用期剩余天数
        /// </summary>
        //剩余使用时间及设置是否可见
        private void CalculateRemainDayCount()
        {
            //获取试用时间
            var expiryDt = InfMediator.Instance.ExpiryDateTime;
            // Subtracts the ticks of today's midnight from the expiry; TimeSpan.Days truncates to
            // whole days, so an expiry 12 days and 6 hours after today's midnight gives 12.
            var day = (new TimeSpan(expiryDt.Ticks - DateTime.Now.Date.Ticks)).Days;
            // A past expiry clamps to 0, which then falls into the 30-day branch, so an expired
            // trial shows 0 with the banner visible.
            day = day <= 0 ? 0 : day;
            // With 45 days left the banner is collapsed and RemainDayCount keeps its previous
            // value.
            if (day <= 30)
            {
                RemainDayCount = day;
                RemainDayVisibility = Visibility.Visible;
            }
            else
            {
                RemainDayVisibility = Visibility.Collapsed;
            }
        }

        //刷新时间
        private void RefreshCurrentTime()
        {
            //获取系统时间并设置时间结构
            string datetime = string.Format("{0}/{1}/{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) + DateTime.Now.ToString("   HH:mm");
            // The text is the unpadded year/month/day, three spaces, then 24-hour HH:mm; the first
            // call assigns unconditionally because CurrentTime starts null and Equals can't be
            // called on it.
            if (CurrentTime == null)
            {
                CurrentTime = datetime;
                return;
            }
            //比较CurrentTime和datetime 并重新赋值
            if (!CurrentTime.Equals(datetime))
            {
                // Assigning only on a change means PropertyChanged fires once per minute change,
                // not on every 2-second tick.
                CurrentTime = datetime;
            }
        }

        /// <summary>
        /// 打开报警视窗
        /// </summary>
        public void OpenAlarmWindow()
        {
            var win = new AlarmWindow();
            // ShowDialog blocks the caller until the alarm window is closed.
            win.ShowDialog();
        }

        /// <summary>
        /// 打开激活窗口
        /// </summary>
        public void OpenActivateWindow()
        {
            var win = new ActivateWindow();
            // ShowWindow itself opens the activation window modally.
            win.ShowWindow();
        }

        public void OpenPrivilegeFunction()
        {
            // Finds the DiagnoseView among the views held by ContentRegion and forwards the call
            // to its DiagnoseViewModel.
            IRegion region = this.regionManager.Regions["ContentRegion"];
            var view = region.Views.OfType<DiagnoseView>().FirstOrDefault();
            (view.DataContext as DiagnoseViewModel).OpenPrivilegeFunction();
        }

        public void ClosePrivilegeFunction()
        {
            // Same lookup as OpenPrivilegeFunction, forwarding the close call instead.
            IRegion region = this.regionManager.Regions["ContentRegion"];
            var view = region.Views.OfType<DiagnoseView>().FirstOrDefault();
            (view.DataContext as DiagnoseViewModel).ClosePrivilegeFunction();
        }

        //切换页数
        public void ChangeContentView(string viewName)
        {
            // Stays null for any name outside the six cases, and then the method does nothing.
            Uri uri = null;
            switch (viewName)
            {
                case "Monitor":
                    // Prism resolves the navigation target by this relative string, so it has to
                    // match the name the view type is known under.
                    uri = new Uri(typeof(MonitorView).FullName, UriKind.Relative);
                    break;
                case "History":

                    uri = new Uri(typeof(HistoryView).FullName, UriKind.Relative);
                    break;
                case "Camera":
                    uri = new Uri(typeof(CameraView).FullName, UriKind.Relative);
                    break;
                case "Maintain":
                    uri = new Uri(typeof(MaintainView).FullName, UriKind.Relative);
                    break;
                case "Manage":
                    uri = new Uri(typeof(ManageView).FullName, UriKind.Relative);
                    break;
                case "Portable":
                    uri = new Uri(typeof(PortableView).FullName, UriKind.Relative);
                    break;
            }
            if (uri != null)
            {
                //注册视图
                this.regionManager.RequestNavigate("ContentRegion", uri);

                // With no current icon, the first icon is highlighted no matter which view was
                // requested.
                if (Mediator.Instance.CurrentIconMapper == null)
                {
                    Mediator.Instance.CurrentIconMapper = Mediator.Instance.NavIcons[0];
                    Mediator.Instance.CurrentIconMapper.RectVisibility = Visibility.Visible.ToString();
                }
                else if (!Mediator.Instance.CurrentIconMapper.Parameter.Equals(viewName))
                {
                    // For example, going from "Monitor" to "History" collapses the Monitor icon's
                    // rectangle, shows the History one and makes it current; requesting the
                    // already-current name changes nothing.
                    Mediator.Instance.CurrentIconMapper.RectVisibility = Visibility.Collapsed.ToString();
                    var dest = Mediator.Instance.NavIcons.FirstOrDefault(v => v.Parameter.Equals(viewName));
                    dest.RectVisibility = Visibility.Visible.ToString();
                    Mediator.Instance.CurrentIconMapper = dest;
                }
            }
        }
        public void IsOpenAlarmVoice()
        {
            // The shared flag is updated before the prompt, so the sensor side sees the new state
            // at once.
            SensorMediator.Instance.IsTurnOnBell = this.isTurnOn;
            if (IsTurnOn) {
                // Turning the bell on also signals NotificationHandler's AlarmArrivedEvent.
                NotificationHandler.Instance.AlarmArrivedEvent.Set();
                ShowPrompt(LangConfig.OpenAlarmVoiceLabel);
            }
            else
                ShowPrompt(LangConfig.CloseAlarmVoiceLabel);

        }

        public void FullScreen() {
            // Acts on IsFull as the bound toggle has already set it: true enters full screen,
            // false leaves it.
            if (IsFull) {
                WindowExtensions.GoFullScreen(Application.Current.MainWindow);
                ShowPrompt(LangConfig.FullScreenLabel);
            }
            else {
                WindowExtensions.ExitFullScreen(Application.Current.MainWindow);
                ShowPrompt(LangConfig.UnFullScreenLabel);
            }

        }

        public void LockScreen() {
            if (IsLock)
            {
                WindowExtensions.LockScreen(Application.Current.MainWindow, true);
                // Locking also puts the window in full screen, so IsFull is set to keep the
                // full-screen toggle in step.
                IsFull = true;
                LockVisibility = Visibility.Collapsed;
                ShowPrompt(LangConfig.LockScreenLabel);
            }
            else {
                // IsLock is put back to true first and stays true unless the unlock call returns
                // true.
                IsLock = true;
                if (WindowExtensions.LockScreen(Application.Current.MainWindow, false))
                {
                    // Only a successful unlock clears both flags and shows the lock button again.
                    IsLock = false;
                    IsFull = false;
                    LockVisibility = Visibility.Visible;
                    ShowPrompt(LangConfig.UnLockScreenLabel);
                }
            }
        }

        #endregion
    }
}
