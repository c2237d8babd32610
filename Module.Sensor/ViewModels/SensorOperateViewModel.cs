/*
 * Runs the window for one sensor: ShowSensor loads a sensor and builds a separate editable Sensor
 * for it, Search counts the stored messages that match the chosen state and date range and tells
 * the pager to reload, and PageChanged fills the grid one page at a time. The edit, cancel, reset
 * and save methods switch edit mode on and off and write the editable copy back onto the live
 * sensor and the repository. Silence and reset send commands through the sensor's link. Export
 * reads message batches on a background thread into a shared buffer, and the calling thread writes
 * that buffer out to a CSV file. Every query goes through GetSensorMessages and uses the sensor,
 * state and dates set by ShowSensor, while export relies on the RecordCount left by the last
 * Search.
 */
using System.Linq;
using DbAccess;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// Sensor view model
    /// </summary>
    public class SensorOperateViewModel : SensorViewModelBase
    {
        /// <summary>
        /// 当前传感器消息
        /// </summary>
        private List<IEnumerable<SensorMessage>> sensorMessageBuffer;

        /// <summary>
        /// 当前图表标题
        /// </summary>
        private string nowChartTitle;

        /// <summary>
        /// 历史图表标题
        /// </summary>
        private string historyChartTitle;

        /// <summary>
        /// 历史记录数
        /// </summary>
        private int recordCount;

        /// <summary>
        /// 开始日期
        /// </summary>
        private DateTime startDate;

        /// <summary>
        /// 结束日期
        /// </summary>
        private DateTime endDate;

        /// <summary>
        /// 列表_当前传感器
        /// </summary>
        private Models.Sensor currentSensor;

        /// <summary>
        /// 编辑中的传感器
        /// </summary>
        private Models.Sensor editSensor;

        /// <summary>
        /// IsSensorEdit
        /// </summary>
        private bool isSensorEdit;

        /// <summary>
        /// EditBtnVisibility
        /// </summary>
        private Visibility editBtnVisibility;

        /// <summary>
        /// 取消按钮Visibility
        /// </summary>
        private Visibility cancelBtnVisibility;

        /// <summary>
        /// 传感器状态
        /// </summary>
        private SensorState selectedSensorState;

        /// <summary>
        /// NowC 图表标题
        /// </summary>
        public string NowChartTitle
        {
            get { return this.nowChartTitle; }
            set
            {
                this.nowChartTitle = value;
                // Every setter here raises PropertyChanged with the property name as a string
                // literal, so renaming a property also needs the literal changed, or the view
                // stops updating.
                this.RaisePropertyChanged("NowChartTitle");
            }
        }

        /// <summary>
        /// HistoryC 图表标题
        /// </summary>
        public string HistoryChartTitle
        {
            get { return this.historyChartTitle; }
            set
            {
                this.historyChartTitle = value;
                this.RaisePropertyChanged("HistoryChartTitle");
            }
        }

        /// <summary>
        /// 历史记录总数
        /// </summary>
        public int RecordCount
        {
            get { return this.recordCount; }
            set
            {
                this.recordCount = value;
                this.RaisePropertyChanged("RecordCount");
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this.startDate;
            }
            set
            {
                this.startDate = value;
                this.RaisePropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                this.endDate = value;
                this.RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 当前传感器
        /// </summary>
        public Models.Sensor CurrentSensor
        {
            get { return this.currentSensor; }
            set
            {
                this.currentSensor = value;
                this.RaisePropertyChanged("CurrentSensor");
            }
        }

        /// <summary>
        /// 编辑中的传感器
        /// </summary>
        public Models.Sensor EditSensor
        {
            // EditSensor is a different object from CurrentSensor, built in ShowSensor by passing
            // a new Sensor to CurrentSensor.SetProperties. Its values reach CurrentSensor only in
            // SaveEditSensor, which copies them field by field.
            get { return this.editSensor; }
            set
            {
                this.editSensor = value;
                this.RaisePropertyChanged("EditSensor");
            }
        }

        /// <summary>
        /// IsSensorEdit
        /// </summary>
        public bool IsSensorEdit
        {
            get { return this.isSensorEdit; }
            set
            {
                // IsSensorEdit and the two button visibilities always change together, in
                // EditCurrentSensor and CancelEditCurrentSensor.
                this.isSensorEdit = value;
                this.RaisePropertyChanged("IsSensorEdit");
            }
        }

        /// <summary>
        /// 编辑传感器按钮是否可见
        /// </summary>
        public Visibility EditBtnVisibility
        {
            get { return this.editBtnVisibility; }
            set
            {
                this.editBtnVisibility = value;
                this.RaisePropertyChanged("EditBtnVisibility");
            }
        }

        /// <summary>
        /// 取消按钮Visibility
        /// </summary>
        public Visibility CancelBtnVisibility
        {
            get { return this.cancelBtnVisibility; }
            set
            {
                this.cancelBtnVisibility = value;
                this.RaisePropertyChanged("CancelBtnVisibility");
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public SensorState SelectedSensorState
        {
            get { return this.selectedSensorState; }
            set
            {
                this.selectedSensorState = value;
                this.RaisePropertyChanged("SelectedSensorState");
            }
        }

        /// <summary>
        /// 区域集合
        /// </summary>
        public ObservableCollection<Area> Areas { get; set; }

        /// <summary>
        /// Datagrid
        /// </summary>
        public ObservableCollection<SensorMessage> PageModels { get; set; }

        /// <summary>
        /// 传感器状态集合
        /// </summary>
        public ObservableCollection<SensorState> SensorStates { get; set; }

        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand<Infrastructure.Views.DataPager> SearchCommand { get; set; }

        /// <summary>
        /// 分页
        /// </summary>
        public DelegateCommand<Infrastructure.Views.DataPager> PageChangedCommand { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SensorOperateViewModel()
        {
            //标题
            this.WindowTitle = LangConfig.EqupInfoLabel;
            // The window starts in view mode, with the edit button shown and the cancel button
            // hidden.
            this.EditBtnVisibility = Visibility.Visible;
            this.CancelBtnVisibility = Visibility.Collapsed;
            // Both commands take the DataPager, so Search can make it refresh and PageChanged can
            // read its PageIndex and PageSize.
            this.SearchCommand = new DelegateCommand<Infrastructure.Views.DataPager>(this.Search);
            this.PageChangedCommand = new DelegateCommand<Infrastructure.Views.DataPager>(this.PageChanged);

            //测量区域
            this.Areas = SensorMediator.Instance.Areas;
            // These are references to the mediator's collections, so a change made to them
            // anywhere shows up here too.
            this.SensorStates = SensorMediator.Instance.BasicSensorStates;

            // 导出传感器消息用的缓存队列
            this.sensorMessageBuffer = new List<IEnumerable<SensorMessage>>();

            // 传感器消息 集合实例化
            this.PageModels = new ObservableCollection<SensorMessage>();
        }

        /// <summary>
        /// 页码改变方法
        /// </summary>
        /// <param name="dataPager">参数</param>
        public void PageChanged(Infrastructure.Views.DataPager dataPager)
        {
            // Without a sensor there is nothing to query, and the grid keeps its current rows.
            if (this.CurrentSensor != null)
            {
                // The grid is cleared before it is refilled, so it shows only the requested page.
                this.PageModels.Clear();
                foreach (var msg in this.GetSensorMessages(dataPager.PageIndex, dataPager.PageSize))
                {
                    // FirstOrDefault gives null when no basic state has this StateId, and that
                    // null is what GetSensorStateColor then receives.
                    var state = SensorMediator.Instance.BasicSensorStates.FirstOrDefault(v => v.StateId == msg.StateId);

                    msg.BackgroundColor = SensorHelper.GetSensorStateColor(state);
                    msg.AreaName = AreaHelper.GetAreaName(msg.SensorId);
                    this.PageModels.Add(msg);
                }
            }
        }

        /// <summary>
        /// 初始化列表头部显示
        /// </summary>
        /// <param name="dg">dg</param>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
            {
                return;
            }

            // Headers are set by column position, so the grid needs at least seven columns in this
            // order; with fewer, the indexer throws ArgumentOutOfRangeException.
            dg.Columns[0].Header = LangConfig.EqupNoLabel;
            dg.Columns[1].Header = LangConfig.EqupPositionLabel;
            dg.Columns[2].Header = LangConfig.AreaNameLabel;
            dg.Columns[3].Header = LangConfig.MonitorObjLabel;
            dg.Columns[4].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[5].Header = LangConfig.SensorStateLabel;
            dg.Columns[6].Header = LangConfig.OccurTimeLabel;
        }

        /// <summary>
        /// 显示传感器
        /// </summary>
        /// <param name="sensor">传感器</param>
        public void ShowSensor(Models.Sensor sensor)
        {
           
            // Each time a sensor is shown, the state filter goes back to the first entry of
            // SensorStates.
            this.SelectedSensorState = this.SensorStates.FirstOrDefault(); 

            // Both dates are set to today, so the default search covers one day; the end bound
            // later becomes 23:59:59 of EndDate's day.
            this.StartDate = DateTime.Now.Date;
            this.EndDate = DateTime.Now.Date;

            this.CurrentSensor = sensor;
            if (this.CurrentSensor != null)
            {
                // A fresh Sensor is used for editing, so changes typed into the form leave
                // CurrentSensor untouched until they are saved.
                this.EditSensor = new Models.Sensor();
                this.CurrentSensor.SetProperties(this.EditSensor);
                // Each title is the sensor name, a space, then a localized label; a sensor named
                // A1 gets "A1 " followed by the label.
                this.NowChartTitle = string.Format("{0} {1}", this.CurrentSensor.SensorName, LangConfig.NowChartLabel);
                this.HistoryChartTitle = string.Format("{0} {1}", this.CurrentSensor.SensorName, LangConfig.HistoryChartLabel); 
            }
        }

        /// <summary>
        /// 发送消音命令
        /// </summary>
        public void SendSensorSilence()
        {
            // The command goes to the sensor's ControllerAddress through its link's GatherBase.
            // The success prompt follows the call directly, so it appears only if the send does
            // not throw.
            this.CurrentSensor.Link.GatherBase.SendSilenceCommand(this.CurrentSensor.ControllerAddress);
            this.ShowPrompt(LangConfig.SilencerButtonLabel + this.InfLang.SucceedLabel);
        }

        /// <summary>
        /// 发送复位命令
        /// </summary>
        public void SendSensorReset()
        {
            // Same path as SendSensorSilence, but with the reset command and the reset label.
            this.CurrentSensor.Link.GatherBase.SendResetCommand(this.CurrentSensor.ControllerAddress);
            this.ShowPrompt(LangConfig.ResetButtonLabel + this.InfLang.SucceedLabel);
        }

        /// <summary>
        /// 查询报警记录信息
        /// </summary>
        /// <param name="dataPager">参数</param>
        public void Search(Infrastructure.Views.DataPager dataPager)
        {
            if (this.CurrentSensor == null)
            {
                return;
            }

            // Whole DateTime values are compared here, so equal start and end dates pass and
            // search that single day.
            if (this.StartDate > this.EndDate)
            {
                this.ShowPrompt(LangConfig.ErrorSelectDateLabel);
                return;
            }

            // Show, not ShowDialog, is used, so the processing box stays up while the count query
            // and the pager refresh run, and is closed after them.
            var aw = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = this.InfLang.ProcessingLabel});
            aw.Show();

            // The end bound is the last second of EndDate's day, so an end date of day D takes in
            // messages up to D 23:59:59. GetSensorMessages uses the same bound, so the count and
            // the pages agree. The stored count also sets the number of export batches.
            this.RecordCount = SensorMediator.Instance.Repository.GetSensorMessageCountBySensorId(this.CurrentSensor.SensorId, this.SelectedSensorState.StateId, this.StartDate, this.EndDate.Date.Add(new TimeSpan(23, 59, 59)));

            // 刷新分页
            dataPager.RefreshDataPage();

            aw.Close();

            // The empty-result prompt comes after the processing box has closed.
            if (this.RecordCount == 0)
            {
                this.ShowPrompt("没有数据");
            }
        }

        /// <summary>
        /// 编辑当前传感器
        /// </summary>
        public void EditCurrentSensor()
        {
            // All four edit methods return without changing anything while CanUseable is false.
            if (!this.CanUseable)
            {
                return;
            }

            // Entering edit mode hides the edit button and shows cancel.
            this.IsSensorEdit = true;
            this.EditBtnVisibility = Visibility.Collapsed;
            this.CancelBtnVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 取消编辑当前传感器
        /// </summary>
        public void CancelEditCurrentSensor()
        {
            if (!this.CanUseable)
            {
                return;
            }

            // Cancel only leaves edit mode and does not touch EditSensor, so typed values stay
            // there until ResetEditSensor or the next ShowSensor.
            this.IsSensorEdit = false;
            this.EditBtnVisibility = Visibility.Visible;
            this.CancelBtnVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 重置编辑传感器
        /// </summary>
        public void ResetEditSensor()
        {
            if (!this.CanUseable)
            {
                return;
            }

            if (this.CurrentSensor != null)
            {
                // This repeats the SetProperties call from ShowSensor on the existing EditSensor
                // object, so bindings to EditSensor stay on the same instance.
                this.CurrentSensor.SetProperties(this.EditSensor);
            }
        }

        /// <summary>
        /// 保存编辑传感器
        /// </summary>
        public void SaveEditSensor()
        {
            if (!this.CanUseable)
            {
                return;
            }
            if (this.CurrentSensor == null)
            {
                return;
            }

            // The processing box covers the in-memory update and the repository write, and is
            // closed after ModifySensor returns.
            var message = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = this.InfLang.ProcessingLabel });
            message.Show();
            // 修改区域
            // An empty edited area keeps the current one, as ModifySensor keeps a stored mapping
            // for a null Area.
            if (this.CurrentSensor.Area != null && this.EditSensor.Area != null && this.CurrentSensor.Area.AreaId != this.EditSensor.Area.AreaId)
            {
                // The sensor leaves its old area's Sensors list only when both areas are set and
                // their AreaId values differ; when the ids are equal, the list and Area stay as
                // they are.
                this.CurrentSensor.Area.Sensors.Remove(this.CurrentSensor);
            }
            if (this.EditSensor.Area != null && (this.CurrentSensor.Area == null || this.CurrentSensor.Area.AreaId != this.EditSensor.Area.AreaId))
            {
                // A stopped sensor keeps out of its area's list until it is enabled.
                if (!this.CurrentSensor.IsStop) this.EditSensor.Area.Sensors.Add(this.CurrentSensor);
                this.CurrentSensor.Area = this.EditSensor.Area;
            }
            //修改传感器
            this.CurrentSensor.GasUnit = this.EditSensor.GasUnit;
            // The remaining fields are copied one by one, since Area is handled above;
            // RefreshSensorName runs after the copy, so it sees the new values.
            this.CurrentSensor.SensorNo = this.EditSensor.SensorNo;
            this.CurrentSensor.Position = this.EditSensor.Position;
            this.CurrentSensor.ControllerAddress = this.EditSensor.ControllerAddress;
            this.CurrentSensor.LineNumber = this.EditSensor.LineNumber;
            this.CurrentSensor.GasName = this.EditSensor.GasName;
            this.CurrentSensor.WarnLow = this.EditSensor.WarnLow;
            this.CurrentSensor.WarnHigh = this.EditSensor.WarnHigh;
            this.CurrentSensor.RangeHigh = this.EditSensor.RangeHigh;
            this.CurrentSensor.RangeLow = this.EditSensor.RangeLow;
            this.CurrentSensor.RefreshSensorName();

            // The repository is written after the in-memory sensor has been changed, so other
            // views holding CurrentSensor already show the new values.
            SensorMediator.Instance.Repository.ModifySensor(this.CurrentSensor);

            message.Close();
            this.ShowPrompt("修改设备信息成功！");
        }

        /// <summary>
        /// 打开导出窗口
        /// </summary>
        public void OpenExportHistoryWindow()
        {
            // The suggested file name is the message function's name followed by a dash.
            var vm = new FolderBrowserViewModel
                {
                    ParentWindow = this.CurrentWindow,
                    Filter = LangConfig.FilterLabel,
                    FileName = LangConfig.MessageFunction.Name + "-"
                };

            var folderWin = new FolderBrowserWindow(vm);
            // Only a confirmed dialog exports; cancelling or closing it does nothing.
            if (folderWin.ShowDialog() == true)
            {
                // The path is the chosen folder, a backslash, the entered name and a .CSV
                // extension.
                string path = folderWin.SelectedPath + "\\" + folderWin.FileName + ".CSV";
                var window = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = this.InfLang.ProcessingLabel });
                window.Show();

                // 要导出的属性表头 创建字典，然后转为List
                IEnumerable<Mapper<string, string>> maps = Module.Sensor.Models.Configuration.Instance.ExportMessageMaps.Select(
                    m => new Mapper<string, string> { Key = m.Property, Value = m.Description });

                // 控制导出过程中的数据分批
                int pageCount = 0;
                // The batch count is RecordCount divided by ExportPageSize, rounded up. With 250
                // records and a size of 100, the remainder is 50, giving 3 batches; 200 records
                // give 2; 0 records give 0 batches, so only the header line is written.
                int lastPageSize = this.RecordCount % SensorMediator.Instance.Config.ExportPageSize;
                if (lastPageSize != 0)
                {
                    pageCount = this.RecordCount / SensorMediator.Instance.Config.ExportPageSize + 1;
                }
                else
                {
                    pageCount = this.RecordCount / SensorMediator.Instance.Config.ExportPageSize;
                }
                // The worker sets isOk after adding its last batch, and the writer loop ends only
                // once isOk is set and the buffer is empty.
                bool isOk = false;

                // 开启线程进行数据查询获取
                new Thread(() =>
                {
                    // Batch numbers start at 1 and are passed to GetSensorMessages as its start
                    // index.
                    for (int no = 1; no <= pageCount; no++)
                    {
                        // When everything fits in one batch, the page size is the whole record
                        // count, so the single query returns exactly RecordCount rows. The last of
                        // several batches keeps ExportPageSize, since the repository takes its
                        // offset as (no-1)*pageSize; it returns the remaining rows.
                        int pageSize = pageCount == 1 ? this.RecordCount : SensorMediator.Instance.Config.ExportPageSize;
                        IEnumerable<SensorMessage> page = this.GetSensorMessages(no, pageSize);
                        // Worker and writer share the buffer, so each Add, head read and RemoveAt
                        // on it takes a lock on the list itself.
                        lock (this.sensorMessageBuffer)
                        {
                            this.sensorMessageBuffer.Add(page);
                        }
                    }

                    isOk = true;
                }).Start();

                // 构造导出属性
                IEnumerable<PropertyInfo> propertyInfos = maps.Join(typeof(SensorMessage).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);

                // The file is overwritten, not appended, and written in the system's default ANSI
                // code page.
                using (StreamWriter sw = new StreamWriter(path, false, Encoding.Default))
                {
                    // Rows use the properties matched by the Join, which follows the order of
                    // maps, so values line up with this header as long as every mapped key names a
                    // SensorMessage property.
                    string propertyHeader = string.Join(",", maps.Select(m => m.Value));
                    sw.WriteLine(propertyHeader);

                    // The loop keeps going while the worker may still add batches or while batches
                    // are still waiting.
                    while (!isOk || sensorMessageBuffer.Count > 0)
                    {
                        if (sensorMessageBuffer.Count > 0)
                        {
                            IEnumerable<SensorMessage> rows;
                            lock (this.sensorMessageBuffer)
                            {
                                // Only the head is read under the lock and removed after its rows
                                // are written, so batches go to the file in the order the worker
                                // added them.
                                rows = this.sensorMessageBuffer[0];
                            }
                            if (rows != null)
                            {
                                foreach (var obj in rows)
                                {
                                    // AreaName and SensorState are filled from the ids before
                                    // writing, so mapped display columns can take their values
                                    // from these properties.
                                    obj.AreaName = AreaHelper.GetAreaName(obj.SensorId);
                                    obj.SensorState = SensorHelper.GetSensorState(obj.StateId);
                                }

                                foreach (object obj in rows)
                                {
                                    // Each value uses its default string form, and string.Join
                                    // writes a null value as an empty field.
                                    string propertyValues = string.Join(",", propertyInfos.Select(p => p.GetValue(obj, null)));
                                    sw.WriteLine(propertyValues);
                                }

                                lock (this.sensorMessageBuffer)
                                {
                                    sensorMessageBuffer.RemoveAt(0);
                                }
                            }
                        }
                        else
                        {
                            // While the worker has not yet added the next batch, the writer waits
                            // 100 ms before checking again.
                            Thread.Sleep(100);
                        }
                    }
                }

                window.Close();
                // The completion prompt appears only after the file is closed at the end of the
                // using block.
                this.ShowPrompt(LangConfig.ExportCompleteMessageLabel);
            }
        }

        /// <summary>
        /// 获得传感器信息
        /// </summary>
        /// <param name="startIndex">开始索引</param>
        /// <param name="pageSize">分页大小</param>
        private IEnumerable<SensorMessage> GetSensorMessages(int startIndex, int pageSize)
        {
            // The query uses the sensor id, the selected state id, StartDate with its time, and
            // the end of EndDate's day, plus the page number and size. PageChanged passes the
            // pager's PageIndex and PageSize, and export passes a batch number and a batch size.
            return SensorMediator.Instance.Repository.GetSensorMessageBySensorId(this.CurrentSensor.SensorId, this.SelectedSensorState.StateId, this.StartDate, this.EndDate.Date.Add(new TimeSpan(23, 59, 59)), startIndex, pageSize);
        }
    }
}
