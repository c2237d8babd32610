/*
 * Drives two setup dialogs for the sensor module. SensorAddViewModel runs a two-step batch add:
 * the user picks a link, an address range and gas settings; Probe then builds a temporary gatherer
 * that polls one target per address in search mode. Gather_Tick fills ProbeSensors and the
 * progress value as replies arrive, and SaveProbe hands the found sensors to the link's registered
 * gatherer and to the shared SensorMediator. AutoPrintSetViewModel loads the print schedule and
 * the selected sensor states from the two configuration singletons, and SaveInfo writes them back
 * and rebuilds the mediator's print-state list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Gather;
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using Module.Sensor.Views;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// 批量添加控制器ViewModel
    /// </summary>
    public class SensorAddViewModel : SensorViewModelBase, IDataErrorInfo
    {
        #region 属性变更通知
        /// <summary>
        /// 获取当前数据采集器
        /// </summary>
        public GatherBase CurrentGather { get; private set; }

        /// <summary>
        /// 生产线信息
        /// </summary>
        public ObservableCollection<Link> Links { get; set; }

        /// <summary>
        /// 区域信息
        /// </summary>
        public ObservableCollection<Area> Areas { get; set; }

        /// <summary>
        /// 所有变送器
        /// </summary>
        public ObservableCollection<Models.Sensor> ExistSensors { get; set; }

        /// <summary>
        /// 探测到的变送器
        /// </summary>
        public ObservableCollection<Models.Sensor> ProbeSensors { get; set; }

        /// <summary>
        /// 是否已经搜索
        /// </summary>
        public bool IsSearch { get; private set; }
        /// <summary>
        /// Prism error store behind IDataErrorInfo; it calls RaisePropertyChanged for a property
        /// whose errors change, so bound fields refresh their error display.
        /// </summary>
        private ErrorsContainer<string> errorsContainer;

        private readonly Dictionary<int, string> latestStates;
        /// <summary>
        /// False from the start of a probe until GatherStop or the end-of-range tick sets it back
        /// to true.
        /// </summary>
        private bool operationEnabled;

        /// <summary>
        /// 是否允许操作
        /// </summary>
        public bool OperationEnabled
        {
            get { return operationEnabled; }
            set
            {
                operationEnabled = value;
                RaisePropertyChanged("OperationEnabled");
            }
        }
        private string lastStepBtnName;

        /// <summary>
        /// 上一步按钮名称
        /// </summary>
        public string LastStepBtnName
        {
            get { return lastStepBtnName; }
            set
            {
                lastStepBtnName = value;
                RaisePropertyChanged("LastStepBtnName");
            }
        }
        private string nextStepBtnName;

        /// <summary>
        /// 下一步按钮名称
        /// </summary>
        public string NextStepBtnName
        {
            get { return nextStepBtnName; }
            set
            {
                nextStepBtnName = value;
                RaisePropertyChanged("NextStepBtnName");
            }
        }
        private string searchState;

        /// <summary>
        /// 搜索状态
        /// </summary>
        public string SearchState
        {
            get { return searchState; }
            set
            {
                searchState = value;
                RaisePropertyChanged("SearchState");
            }
        }
        private int probeProgress;

        /// <summary>
        /// 探测进度
        /// </summary>
        public int ProbeProgress
        {
            get { return probeProgress; }
            set
            {
                probeProgress = value;
                RaisePropertyChanged("ProbeProgress");
            }
        }

        private Link currentLink;

        /// <summary>
        /// 当前生产线
        /// </summary>
        public Link CurrentLink
        {
            get { return currentLink; }
            set
            {
                currentLink = value;
                RaisePropertyChanged("CurrentLink");
            }
        }
        private Area currentOrgInfo;

        /// <summary>
        /// 当前区域
        /// </summary>
        public Area CurrentOrgInfo
        {
            get { return currentOrgInfo; }
            set
            {
                currentOrgInfo = value;
                RaisePropertyChanged("CurrentOrgInfo");
            }
        }
        /// <summary>
        /// Probe reads this to choose between starting and stopping a search, so it must already
        /// hold the wanted state when Probe is called. ProbeCheck, CheckData and GatherStop reset
        /// it to false.
        /// </summary>
        private bool isProbing;

        /// <summary>
        /// 是否正在探测
        /// </summary>
        public bool IsProbing
        {
            get { return isProbing; }
            set
            {
                isProbing = value;
                RaisePropertyChanged("IsProbing");
            }
        }
        /// <summary>
        /// Fixed controller address, used only when the protocol numbers sensors by line. Otherwise
        /// the address range itself is walked as controller addresses.
        /// </summary>
        private byte controllerAddress;

        /// <summary>
        /// 控制器地址
        /// </summary>
        public byte ControllerAddress
        {
            get { return controllerAddress; }
            set
            {
                controllerAddress = value;
                RaisePropertyChanged("ControllerAddress");
            }
        }
        /// <summary>
        /// Inclusive start of the address range that Probe walks; the end defaults to the
        /// configured sensor count.
        /// </summary>
        private int startAddress;
        /// <summary>
        /// 变送器起始地址
        /// </summary>
        public int StartAddress
        {
            get { return startAddress; }
            set
            {
                startAddress = value;
                RaisePropertyChanged("StartAddress");
            }
        }
        private int endAddress;

        /// <summary>
        /// 变送器结束地址
        /// </summary>
        public int EndAddress
        {
            get { return endAddress; }
            set
            {
                endAddress = value;
                RaisePropertyChanged("EndAddress");
            }
        }
        private string gasUnit;

        /// <summary>
        /// 气体单位
        /// </summary>
        public string GasUnit
        {
            get { return gasUnit; }
            set
            {
                gasUnit = value;
                RaisePropertyChanged("GasUnit");
            }
        }
        private string gasName;

        /// <summary>
        /// 气体名称
        /// </summary>
        public string GasName
        {
            get { return gasName; }
            set
            {
                gasName = value;
                RaisePropertyChanged("GasName");
            }
        }
        private double rangeHigh;

        /// <summary>
        /// 量程上限
        /// </summary>
        public double RangeHigh
        {
            get { return rangeHigh; }
            set
            {
                rangeHigh = value;
                RaisePropertyChanged("RangeHigh");
            }
        }
        private double rangeLow;

        /// <summary>
        /// 量程下限
        /// </summary>
        public double RangeLow
        {
            get { return rangeLow; }
            set
            {
                rangeLow = value;
                RaisePropertyChanged("RangeLow");
            }
        }
        private double warnHigh;

        /// <summary>
        /// 高警警戒浓度
        /// </summary>
        public double WarnHigh
        {
            get { return warnHigh; }
            set
            {
                warnHigh = value;
                RaisePropertyChanged("WarnHigh");
            }
        }
        private double warnLow;

        /// <summary>
        /// 低警警戒浓度
        /// </summary>
        public double WarnLow
        {
            get { return warnLow; }
            set
            {
                warnLow = value;
                RaisePropertyChanged("WarnLow");
            }
        }
        /// <summary>
        /// Address of the last ticked target: its line number under ILineNumber protocols, its
        /// controller address otherwise. It drives progress and the end-of-range test.
        /// </summary>
        private byte currentAddress;

        /// <summary>
        /// 当前探测到的地址
        /// </summary>
        public byte CurrentAddress
        {
            get { return currentAddress; }
            set
            {
                currentAddress = value;
                RaisePropertyChanged("CurrentAddress");
            }
        }
        #endregion
        #region 构造
        /// <summary>
        /// Shares the mediator's link, area and sensor collections rather than building new ones.
        /// It preselects the first link and area, which are null when the lists are empty, and
        /// fills defaults: CH4 in %LEL, range 0 to 100, warnings at 20 and 50, addresses 1 up to
        /// the configured sensor count.
        /// </summary>
        public SensorAddViewModel()
        {
            OperationEnabled = true;

            // IsSearch is still false here, so the buttons start as cancel and next step.
            RefreshButtonName();
            WindowTitle = LangConfig.BatchAddFunction.Name;
            SearchState = LangConfig.SearchingLabel;


            errorsContainer = new ErrorsContainer<string>(RaisePropertyChanged);
            latestStates = new Dictionary<int, string>();

            Links = SensorMediator.Instance.Links;
            Areas = SensorMediator.Instance.Areas;
            ExistSensors = SensorMediator.Instance.AllSensors;
            ProbeSensors = new ObservableCollection<Models.Sensor>();

            CurrentLink = Links.FirstOrDefault();

            CurrentOrgInfo = Areas.FirstOrDefault();

            StartAddress = ControllerAddress = 1;
            EndAddress = Models.Configuration.Instance.SensorQuantity;
            GasName = "CH4";
            GasUnit = "%LEL";
            RangeHigh = 100;
            WarnLow = 20;
            WarnHigh = 50;
            CurrentAddress = ControllerAddress;
        }
        #endregion
        #region 方法
        /// <summary>
        /// 刷新按钮名称
        /// </summary>
        public void RefreshButtonName()
        {
            // IsSearch marks the second page. There, back returns to the settings and forward runs
            // the batch add; on the first page, back cancels and forward moves on.
            if (IsSearch)
            {
                LastStepBtnName = LangConfig.LastStepLabel;
                NextStepBtnName = LangConfig.BatchAddFunction.Name;
            }
            else
            {
                LastStepBtnName = InfLang.CancelButton.Name;
                NextStepBtnName = LangConfig.NextStepLabel;
            }
        }

        /// <summary>
        /// 上一步
        /// </summary>
        public void LastStep()
        {
            // Both steps flip the same flag because the dialog has only two pages, so back from
            // page two and forward from page one each land on the other page.
            IsSearch = !IsSearch;
            RefreshButtonName();
        }

        /// <summary>
        /// 下一步
        /// </summary>
        public void NextStep()
        {
            IsSearch = !IsSearch;
            RefreshButtonName();
        }

        /// <summary>
        /// 探测设置检查
        /// </summary>
        /// <returns></returns>
        public bool ProbeCheck()
        {
            // Without a link there is no protocol or transport to probe with.
            if (CurrentLink == null)
            {
                ShowPrompt("请先选择或添加链路信息!");
                IsProbing = false;
                return false;
            }
            // The range is inclusive: start 1 and end 16 give 16 targets, while start 5 and end 3
            // give -1 and are rejected.
            SensorQuantity = EndAddress - StartAddress + 1;
            if (SensorQuantity <= 0)
            {
                ShowPrompt(LangConfig.InvalidSensorQuantityLabel);
                IsProbing = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set by ProbeCheck and later used as the divisor for ProbeProgress, so it only holds a
        /// valid count after a successful check.
        /// </summary>
        public int SensorQuantity { get; private set; }

        /// <summary>
        /// 探测
        /// </summary>
        public void Probe()
        {
            // ProbeCheck also refreshes SensorQuantity, which the target loop and the progress
            // calculation rely on.
            if (!ProbeCheck())
                return;

            // A true IsProbing with passing data starts a new search. Any other case stops the
            // gatherer kept in CurrentGather from the last start.
            if (IsProbing && CheckData())
            {
                OperationEnabled = false;

                SearchState = LangConfig.SearchingLabel;

                ProbeProgress = 0;

                // Results from an earlier search are dropped so the list shows only this run.
                ProbeSensors.Clear();

                //初始化采集器
                var factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals(CurrentLink.ProtocolName));
                // The factory is the first one whose protocol name matches the link's. The new
                // gatherer and a fresh protocol instance both come from it, and the gatherer is
                // kept so a later stop can reach it.
                var gather = factory.CreateGather();
                CurrentGather = gather;
                gather.Protocol = factory.CreateProtocol();
                gather.Transmitter = GatherHelper.CreateTransmitter(CurrentLink);
                gather.SendInterval = CurrentLink.SendInterval;
                // The temporary gatherer runs in search mode and reports each polled target to
                // Gather_Tick.
                gather.IsSearch = true;
                gather.Tick += Gather_Tick;

                for (int i = 0; i < SensorQuantity; i++)
                {
                    var sensor = new Models.Sensor() { Link = CurrentLink };
                    if (gather.Protocol is ILineNumber)
                    {
                        sensor.ControllerAddress = ControllerAddress;
                        sensor.LineNumber = (byte)(StartAddress + i);
                    }
                    else
                        sensor.ControllerAddress = (byte)(StartAddress + i);

                    // Every probed target gets the dialog's range and warning limits, and keeps
                    // them if it is saved.
                    sensor.RangeHigh = RangeHigh;
                    sensor.RangeLow = RangeLow;
                    sensor.WarnHigh = WarnHigh;
                    sensor.WarnLow = WarnLow;

                    gather.Targets.Add(sensor);
                }

                gather.Run();
            }
            else
                GatherStop(CurrentGather);
        }

        /// <summary>
        /// 保存搜索结果
        /// </summary>
        /// <returns></returns>
        public bool SaveProbe()
        {
            // Returns true only when a gatherer for the current link was found and the new sensors
            // were attached to it.
            bool isSuccess = false;
            if (CurrentOrgInfo == null)
            {
                ShowPrompt("请先选择或添加区域!");
                return isSuccess;
            }

            if (ProbeSensors.Count <= 0)
            {
                ShowPrompt(LangConfig.ProbeSensorLabel);
                return isSuccess;
            }

            // A non-modal processing box stays up while the gatherer is rebuilt.
            var msb = new MessageBoxWindow(new MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
            msb.Show();

            // The sensors go to the gatherer already registered with the mediator for this link,
            // not to the temporary probe gatherer. That gatherer is stopped while its targets and
            // handlers change.
            var gather = SensorMediator.Instance.Gathers.FirstOrDefault(v => v.LinkId == CurrentLink.LinkId);
            if (gather != null)
            {
                gather.Stop();

                SensorHelper.InitSensorAreaColumnCount(CurrentOrgInfo);

                foreach (var sensor in ProbeSensors)
                {
                    sensor.Area = CurrentOrgInfo;
                    // A probed sensor counts as existing when its link, controller address and
                    // line number all match a known sensor. Matches are skipped, so saving the
                    // same search twice adds nothing the second time.
                    var current = SensorMediator.Instance.AllSensors.FirstOrDefault(v=>v.Link.LinkId==sensor.Link.LinkId&&v.ControllerAddress==sensor.ControllerAddress&&v.LineNumber==sensor.LineNumber);
                    if (current == null)
                    {
                        // Only new sensors get a name, a position in the area, a place in the
                        // gatherer's targets, an entry in the mediator and their own tick handler.
                        sensor.RefreshSensorName();
                        SensorHelper.InitSensorAreaPosition(sensor);
                        gather.Targets.Add(sensor);
                        SensorMediator.Instance.AddSensor(CurrentLink, sensor);
                        gather.Tick += sensor.Gather_Tick;
                    }
                }

                // The shared handlers are detached and attached again before the gatherer restarts
                // with its larger target list.
                GatherHelper.RemoveHandlers(gather);
                GatherHelper.AddHandlers(gather);

                gather.Run();

                msb.Close();
                
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// 停止探测
        /// </summary>
        /// <param name="gather"></param>
        private void GatherStop(GatherBase gather)
        {
            // The view state is reset first, so the dialog becomes usable again even when gather
            // is null, as on a stop before any search has started.
            IsProbing = false;
            OperationEnabled = true;
            if (gather != null)
            {
                gather.Controller = null;
                gather.Targets.Clear();
                gather.Stop();
            }
        }

        /// <summary>
        /// 采集器Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Gather_Tick(object sender, TickEventArgs e)
        {
            var gather = (GatherBase)sender;

            // A tick that arrives after the search was switched off ends the gatherer from inside
            // its own event.
            if (!IsProbing)
            {
                GatherStop(gather);
                return;
            }

            // isSame decides whether a result is already listed: by controller and line under
            // line-numbered protocols, by controller address alone otherwise.
            Func<ITarget, bool> isSame = null;
            if (gather.Protocol is ILineNumber)
            {
                CurrentAddress = e.Target.LineNumber;
                isSame = t => t.ControllerAddress == e.Target.ControllerAddress && t.LineNumber == e.Target.LineNumber;
            }
            else
            {
                CurrentAddress = e.Target.ControllerAddress;
                isSame = t => t.ControllerAddress == e.Target.ControllerAddress;
            }


            // Timed-out targets are listed only when the configuration allows it. When such a tick
            // is skipped, progress and the end-of-range check also wait for a later tick.
            if (!e.IsTimeout || Models.Configuration.Instance.ShowTimeoutSensor)
            {
                // The target is the Models.Sensor built in Probe, so the reply's values are copied
                // onto it and the dialog's gas name and unit are added.
                var sensor = (Models.Sensor)e.Target;
                InfUtility.SetProperties(e.ProtocolMessage, sensor);

                sensor.GasName = GasName;
                sensor.GasUnit = GasUnit;
                // If no state name has the reply's state id, the default pair yields a null
                // SensorState.
                sensor.SensorState = SensorLang.Instance.SensorStateNames.FirstOrDefault(v => v.Key == e.ProtocolMessage.StateId).Value;
                if (gather.Protocol is ILineNumber)
                    sensor.SensorNo = string.Format("{0}_{1}", sensor.ControllerAddress, CurrentAddress.ToString());
                else
                    sensor.SensorNo = string.Format("{0}", CurrentAddress.ToString());
                
                // The duplicate test runs here, but the Add is queued on the UI dispatcher so the
                // bound collection changes on the thread that owns it.
                try
                {
                    if (!ProbeSensors.Any(s=>isSame(s)))
                        Application.Current.Dispatcher.BeginInvoke(new Action<Models.Sensor>(ProbeSensors.Add), sensor);
                }
                catch { }

                // Integer percentage of the range covered: with start 1, end 10, ten sensors and
                // address 5, (5 - 1 + 1) * 100 / 10 = 50.
                ProbeProgress = ((CurrentAddress - StartAddress) + 1) * 100 / SensorQuantity;
                // Reaching the end address stops the gatherer, re-enables the controls and marks
                // the search as done.
                if (CurrentAddress >= EndAddress)
                {
                    GatherStop(gather);
                    OperationEnabled = true;
                    SearchState = LangConfig.SearchedLabel;
                }
            }
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            #region 数据检查
            // Errors are cleared for every public property of this type before the check, so any
            // error stored only under those names no longer counts.
            if (errorsContainer.HasErrors)
            {
                foreach (var property in typeof(SensorAddViewModel).GetProperties())
                {
                    errorsContainer.ClearErrors(property.Name);
                }
            }

            if (!errorsContainer.HasErrors)
            {
                return true;
            }
            else
            {
                // A failed check also drops IsProbing, so the probe state shows that nothing
                // started.
                IsProbing = false;
                return false;
            }
            #endregion
        }
        #endregion
        #region IDataErrorInfo 成员


        public string Error
        {
            get
            {
                return "";
            }
        }


        public string this[string columnName]
        {
            get
            {
                // A property name with no stored errors joins to an empty string, the same result
                // as no errors at all.
                if (errorsContainer.HasErrors)
                {
                    var errors = errorsContainer.GetErrors(columnName);
                    return string.Join("\n", errors);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// 自动打印设置ViewModel
    /// </summary>
    public class AutoPrintSetViewModel : SensorViewModelBase
    {
        #region 属性变更通知
        public ObservableCollection<SensorState> AllSensorStates { get; set; }
        private DateTime startDate;

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }
        private int startHour;

        public int StartHour
        {
            get { return startHour; }
            set
            {
                startHour = value;
                RaisePropertyChanged("StartHour");
            }
        }
        private int startMinute;

        public int StartMinute
        {
            get { return startMinute; }
            set
            {
                startMinute = value;
                RaisePropertyChanged("StartMinute");
            }
        }
        private bool isRunPrint;

        public bool IsRunPrint
        {
            get { return isRunPrint; }
            set
            {
                isRunPrint = value;
                RaisePropertyChanged("IsRunPrint");
            }
        }
        private bool isStopPrint;

        public bool IsStopPrint
        {
            get { return isStopPrint; }
            set
            {
                isStopPrint = value;
                RaisePropertyChanged("IsStopPrint");
            }
        }
        private int printInterval;

        public int PrintInterval
        {
            get { return printInterval; }
            set
            {
                printInterval = value;
                RaisePropertyChanged("PrintInterval");
            }
        }
        private int printPeriodIndex;

        public int PrintPeriodIndex
        {
            get { return printPeriodIndex; }
            set
            {
                printPeriodIndex = value;
                RaisePropertyChanged("PrintPeriodIndex");
            }
        }
        private List<Mapper<int, string>> printPeriodTypes;

        public List<Mapper<int, string>> PrintPeriodTypes
        {
            get { return printPeriodTypes; }
            set
            {
                printPeriodTypes = value;
                RaisePropertyChanged("PrintPeriodTypes");
            }
        }
        #endregion
        #region 属性
        public DelegateCommand<string> PrintStateSelectedCommand { get; set; }
        #endregion
        #region 构造
        /// <summary>
        /// Reads the schedule and print switch from the infrastructure configuration and shares the
        /// mediator's basic sensor states. It re-reads the start time whenever the configuration
        /// reports a change.
        /// </summary>
        public AutoPrintSetViewModel()
        {
            InitTime();
            Load();

            this.PrintPeriodTypes = LangConfig.PrintPeriodTypes;
            this.WindowTitle = InfLang.AutoPrintSetButton.Name;
            this.PrintInterval = Infrastructure.Models.Configuration.Instance.PrintInterval;
            this.PrintPeriodIndex = Infrastructure.Models.Configuration.Instance.PrintPeriodIndex;
            AllSensorStates = SensorMediator.Instance.BasicSensorStates;
            // The handler is attached to a static event and captures this instance.
            Infrastructure.Models.Configuration.ConfigChanged += (a, b) =>
                {
                    InitTime();
                };

            PrintStateSelectedCommand = new DelegateCommand<string>(PrintStateSelected);
        }
        #endregion
        #region 方法
        /// <summary>
        /// The command parameter is the clicked state's index as text, and int.Parse throws on
        /// anything else. Index 0 selects the first state and clears every other one. Any other
        /// index clears the first state while some state, the first included, is selected, and
        /// selects the first state when none is.
        /// </summary>
        private void PrintStateSelected(string str)
        {
            var index = int.Parse(str);
            var state = SensorMediator.Instance.BasicSensorStates.FirstOrDefault();
            if (index == 0)
            {
                state.IsSelected = true;
                for (var i = 1; i < SensorMediator.Instance.BasicSensorStates.Count; i++)
                    SensorMediator.Instance.BasicSensorStates[i].IsSelected = false;
            }
            else
            {
                var select = SensorMediator.Instance.BasicSensorStates.FirstOrDefault(v => v.IsSelected);
                if (select == null)
                    state.IsSelected = true;
                else
                    state.IsSelected = false;
            }
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        public void Load()
        {
            // The two flags are set as an opposite pair, so exactly one of them is true.
            if (Infrastructure.Models.Configuration.Instance.IsRunPrint)
            {
                IsStopPrint = false;
                IsRunPrint = true;
            }
            else
            {
                IsRunPrint = false;
                IsStopPrint = true;
            }
        }

        private void InitTime()
        {
            // LastPrintTime is parsed with the current culture. The hour, minute and date are
            // split out so each can be edited on its own.
            var date = DateTime.Parse(Infrastructure.Models.Configuration.Instance.LastPrintTime);
            StartHour = date.Hour;
            StartMinute = date.Minute;
            StartDate = date;
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        public void SaveInfo()
        {
            var msb = new MessageBoxWindow(new MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
            msb.Show();

            // The stored time joins StartDate's date with the separate hour and minute fields,
            // with no zero padding. For example, hour 8 and minute 7 give 8:7:00, which InitTime
            // later parses back.
            Infrastructure.Models.Configuration.Instance.LastPrintTime = string.Format("{0}-{1}-{2} {3}:{4}:00",
                StartDate.Year, StartDate.Month, StartDate.Day, StartHour, StartMinute);
            Infrastructure.Models.Configuration.Instance.PrintInterval = PrintInterval;
            Infrastructure.Models.Configuration.Instance.PrintPeriodIndex = PrintPeriodIndex;
            Infrastructure.Models.Configuration.Instance.IsRunPrint = IsRunPrint;
            foreach (var state in SensorMediator.Instance.BasicSensorStates)
            {
                // Each state's selection is copied to the module configuration entry with the same
                // StateId.
                var config = Models.Configuration.Instance.StateConfigs.FirstOrDefault(v => v.StateId == state.StateId);
                config.IsSelected = state.IsSelected;
            }

            // PrintStates becomes a quoted, comma-separated list of selected ids. For example, ids
            // 1 and 3 give '1','3' once the trailing comma is removed.
            SensorMediator.Instance.PrintStates = "";
            foreach (var state in SensorMediator.Instance.BasicSensorStates)
            {
                if (state.IsSelected)
                    SensorMediator.Instance.PrintStates += "'" + state.StateId + "',";
            }
            SensorMediator.Instance.PrintStates = SensorMediator.Instance.PrintStates.Remove(SensorMediator.Instance.PrintStates.LastIndexOf(','), 1);

            // Both configuration singletons are written to their own paths before the progress box
            // closes.
            InfUtility.Serialize(Infrastructure.Models.Configuration.Instance, Infrastructure.Models.Configuration.Path);
            InfUtility.Serialize(Models.Configuration.Instance, Models.Configuration.Path);

            msb.Close();
        }
        #endregion
    }
}
