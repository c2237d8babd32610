/*
 * Two WPF view models for a sensor module. The first searches stored sensor messages by position,
 * state and a date range. Search stores the matching count and refreshes the pager, and
 * PageChanged loads one page into PageModels, adding a state colour and area name to each message.
 * Printing and CSV export fetch every row again with the same filters. During export a worker
 * thread fetches pages into a shared buffer while the calling thread writes them to the file. The
 * second view model adds, edits and deletes links; a deleted link's gatherer is stopped and
 * dropped first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using DbAccess;
using HappyPrint;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32;

using Module.Sensor.Helpers;
using Module.Sensor.Models;
using Module.Sensor.Views;

namespace Module.Sensor.ViewModels {

    /// <summary>
    /// Every repository call reads IsBlur, SensorPosition, SelectedSensorState, StartDate and
    /// EndDate at the moment it runs, and print and export size their fetches from the RecordCount
    /// left by the last Search.
    /// </summary>
    public class HistoryQueryViewModel : SensorViewModelBase {

        public HistoryQueryViewModel() {
            sensorMessageBuffer = new List<IEnumerable<SensorMessage>>();
            this.RecordCount = 0;
            this.IsBlur = true;
            this.SearchCommand = new DelegateCommand<DataPager>(this.Search);
            this.PageChangedCommand = new DelegateCommand<DataPager>(this.PageChanged);

            this.StartDate = DateTime.Now.Date;
            this.EndDate = DateTime.Now.Date;

            this.PageModels = new ObservableCollection<SensorMessage>();
            this.exportMessages = new ObservableCollection<SensorMessage>();

            this.SensorStates = SensorMediator.Instance.BasicSensorStates;
            this.SensorPosition = "";
            // Search and GetSensorMessages read SelectedSensorState.StateId, so a state has to be
            // selected before any query runs.
            this.SelectedSensorState = SensorStates.FirstOrDefault();

            // Setting null before the first state means the property changes twice, so bound
            // controls see a new selection even when the first state is the same object as before.
            SensorLang.LanguageChanged += (s, e) => {
                this.SelectedSensorState = null;
                this.SelectedSensorState = SensorStates.FirstOrDefault();
            };
        }

        /// <summary>
        /// 初始化设备类型表头
        /// </summary>
        public void InitDGListHeader(DataGrid dg) {
            // Headers are set by position, so the grid needs at least seven columns in exactly
            // this order.
            if (null == dg) return;

            dg.Columns[0].Header = LangConfig.EqupNoLabel;
            dg.Columns[1].Header = LangConfig.EqupPositionLabel;
            dg.Columns[2].Header = LangConfig.AreaNameLabel;
            dg.Columns[3].Header = LangConfig.MonitorObjLabel;
            dg.Columns[4].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[5].Header = LangConfig.SensorStateLabel;
            dg.Columns[6].Header = LangConfig.OccurTimeLabel;
        }

        /// <summary>
        /// 查看传感器详细
        /// </summary>
        public void SensorDetailShow(Object obj) {
            // Nothing opens when obj is null, is not a SensorMessage, or no sensor in AllSensors
            // has the message's SensorId.
            if (null != obj) {
                SensorMessage msg = obj as SensorMessage;
                if (null != msg) {
                    Models.Sensor sensor = SensorMediator.Instance.AllSensors.FirstOrDefault(v => v.SensorId == msg.SensorId);
                    if (null != sensor) {
                        SensorOperateWindow window = new SensorOperateWindow();
                        window.ShowWindow(sensor, null);
                    }
                }
            }
        }

        /// <summary>
        /// 查询方式改变
        /// </summary>
        public void QueryModeChange(bool? isBlur) {
            // The flag is passed unchanged to both the count query and the page query.
            if (isBlur.Value) this.IsBlur = true;
            else this.IsBlur = false;
        }

        /// <summary>
        /// Queue of fetched pages shared by the export worker thread, which appends at the end, and
        /// the writing loop, which takes from index 0.
        /// </summary>
        private List<IEnumerable<SensorMessage>> sensorMessageBuffer;
        private int recordCount;
        public int RecordCount {
            get { return recordCount; }
            set {
                this.recordCount = value;
                this.RaisePropertyChanged("RecordCount");
            }
        }
        public bool IsBlur { set; get; }
        public DateTime StartDate { set; get; }
        public DateTime EndDate { set; get; }
        public ObservableCollection<SensorState> SensorStates { set; get; }
        public ObservableCollection<SensorMessage> PageModels { set; get; }

        private string sensorPosition;
        public string SensorPosition {
            get { return sensorPosition; }
            set {
                this.sensorPosition = value;
                RaisePropertyChanged("SensorPosition");
            }
        }
        private SensorState selectedSensorState;
        public SensorState SelectedSensorState {
            get { return selectedSensorState; }
            set {
                this.selectedSensorState = value;
                RaisePropertyChanged("SelectedSensorState");
            }
        }

        /// <summary>
        /// 页面、查询相关...
        /// </summary>
        public DelegateCommand<DataPager> PageChangedCommand { set; get; }
        public DelegateCommand<DataPager> SearchCommand { set; get; }

        /// <summary>
        /// Fetches the pager's current page with the current filters, so the pager's total must
        /// come from a Search made with the same filters. When no basic state matches a message's
        /// StateId, the lookup gives null and that null goes to GetSensorStateColor as is.
        /// </summary>
        public void PageChanged(DataPager dataPager) {
            IEnumerable<SensorMessage> pageMessages = this.GetSensorMessages(dataPager.PageIndex, dataPager.PageSize);
            this.PageModels.Clear();
            foreach (SensorMessage msg in pageMessages) {
                SensorState state = SensorMediator.Instance.BasicSensorStates.FirstOrDefault(v => v.StateId == msg.StateId);
                msg.BackgroundColor = SensorHelper.GetSensorStateColor(state);
                msg.AreaName = AreaHelper.GetAreaName(msg.SensorId);
                this.PageModels.Add(msg);
            }
        }

        public void Search(DataPager dataPager) {
            // Both dates default to today at midnight, and equal dates are allowed, which selects
            // one whole day.
            if (StartDate > EndDate) {
                base.ShowPrompt(LangConfig.ErrorSelectDateLabel);
                return;
            }

            MessageBoxWindow loading = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
            loading.Show();

            // The end bound becomes the last second of EndDate, so an EndDate of 5 March covers
            // rows up to 5 March 23:59:59.
            this.RecordCount = SensorMediator.Instance.Repository.GetSensorMessagesCount(this.IsBlur, this.SensorPosition, SelectedSensorState.StateId, this.StartDate, this.EndDate.Date.Add(new TimeSpan(23, 59, 59)));
            dataPager.RefreshDataPage();

            loading.Close();

            if (this.RecordCount == 0) {
                this.ShowPrompt("没有数据");
            }
        }

        /// <summary>
        /// Callers pass a page number as startIndex: print passes 1 and export passes its 1-based
        /// loop counter. The same end-of-day bound as in Search is applied here.
        /// </summary>
        private IEnumerable<SensorMessage> GetSensorMessages(int startIndex, int pageSize) {
            return SensorMediator.Instance.Repository.GetSensorMessages(this.IsBlur, this.SensorPosition, SelectedSensorState.StateId, this.StartDate.Date, this.EndDate.Date.Add(new TimeSpan(23, 59, 59)), startIndex, pageSize);
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void PrintMsg() {
            // Columns are named by the configured descriptions, in configured order.
            DataTable dt = new DataTable("");

            // 构造打印数据列  
            IEnumerable<Mapper<string, string>> mappings = Configuration.Instance.PrintSensorMessageMaps.Select(m => new Mapper<string, string> { Key = m.Property, Value = m.Description });
            // Join keeps the order of mappings and drops any key that names no public property of
            // SensorMessage. The row loop fills columns by position from this sequence. Both
            // sequences are lazy, so the join runs again each time properties is enumerated, once
            // per row.
            IEnumerable<PropertyInfo> properties = mappings.Join(typeof(SensorMessage).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);
            foreach (Mapper<string, string> mapper in mappings) {
                dt.Columns.Add(new DataColumn(mapper.Value));
            }

            // 构造打印数据行
            Task.Factory.StartNew(() => {
                // Page 1 with a size of RecordCount fetches every row of the last Search in one
                // call. A count of 0 gives an empty table.
                IEnumerable<SensorMessage> allMessages = this.GetSensorMessages(1, RecordCount);
                foreach (SensorMessage item in allMessages) {
                    DataRow row = dt.NewRow();

                    int colIndex = 0;
                    foreach (Object value in properties.Select(p => p.GetValue(item, null))) {
                        row[colIndex] = value;
                        colIndex++;
                    }
                    dt.Rows.Add(row);
                }
            }).ContinueWith((t) => {
                PrintHelper.PrintDataTable(dt);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private IEnumerable<SensorMessage> exportMessages;
        public void OpenExportHistoryWindow() {
            FolderBrowserViewModel vm = new FolderBrowserViewModel { ParentWindow = this.CurrentWindow, Filter = LangConfig.FilterLabel, FileName = LangConfig.MessageFunction.Name + "-" };
            FolderBrowserWindow browserWindow = new FolderBrowserWindow(vm);
            if (browserWindow.ShowDialog() == true) {
                // The path is the chosen folder, a backslash, the entered name, and ".CSV".
                string fileName = browserWindow.SelectedPath + "\\" + browserWindow.FileName + ".CSV";
                MessageBoxWindow loading = new MessageBoxWindow(new MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
                loading.Show();

                IEnumerable<Mapper<string, string>> mappings = Configuration.Instance.ExportMessageMaps.Select(m => new Mapper<string, string> { Key = m.Property, Value = m.Description });
                IEnumerable<PropertyInfo> properties = mappings.Join(typeof(SensorMessage).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);

                //开始导出
                int count = 0;
                // Page count is the ceiling of RecordCount / ExportPageSize. With size 1000, 2500
                // rows give a remainder of 500 and so 3 pages, and 2000 rows give 2. With 0 rows
                // there are no pages, the worker sets isOk at once, and the file gets only the
                // header.
                int lastPageSize = this.RecordCount % SensorMediator.Instance.Config.ExportPageSize;
                if (lastPageSize != 0) {
                    count = (this.RecordCount / SensorMediator.Instance.Config.ExportPageSize) + 1;
                } else {
                    count = this.RecordCount / SensorMediator.Instance.Config.ExportPageSize;
                }

                // Written only by the worker, after its last page has been added, and read by the
                // writing loop as the end signal.
                bool isOk = false;
                Thread thread = new Thread(() => {
                    for (int no = 1; no <= count; no++) {
                        // When there is a single page, it is sized to the whole RecordCount rather
                        // than ExportPageSize. The last of several pages keeps ExportPageSize, since
                        // the repository takes its offset as (no-1)*pageSize; it returns the rest.
                        int pageSize = (count == 1) ? RecordCount : SensorMediator.Instance.Config.ExportPageSize;
                        // The worker thread only appends pages and the UI thread below only
                        // consumes them from index 0, each under the buffer's lock. Pages are
                        // written in the order they were fetched, and the file writing waits on
                        // the fetching.
                        IEnumerable<SensorMessage> page = this.GetSensorMessages(no, pageSize);
                        lock (sensorMessageBuffer) sensorMessageBuffer.Add(page);
                    }
                    isOk = true;
                });
                thread.Start();

                // The existing file is overwritten (append is false). Encoding.Default is the
                // system ANSI code page on .NET Framework.
                using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.Default)) {
                    string header = string.Join(",", mappings.Select(m => m.Value));
                    // Header cells are all mapping descriptions, in configured order.
                    writer.WriteLine(header);

                    while (true) {
                        // Count is read outside the lock. Only this loop removes items, so a
                        // nonzero count stays nonzero until the RemoveAt below.
                        if (sensorMessageBuffer.Count > 0) {
                            IEnumerable<SensorMessage> messages;
                            lock (sensorMessageBuffer) messages = sensorMessageBuffer[0];
                            if (null != messages) {
                                foreach (SensorMessage obj in messages) {
                                    // Area name and state text are filled in before writing, so
                                    // mappings that name AreaName or SensorState get values.
                                    obj.AreaName = AreaHelper.GetAreaName(obj.SensorId);
                                    obj.SensorState = SensorHelper.GetSensorState(obj.StateId);
                                }
                                foreach (SensorMessage obj in messages) {
                                    // One line per message, with the matched property values in
                                    // mapping order, joined by commas.
                                    string value = string.Join(",", properties.Select(p => p.GetValue(obj, null)));
                                    writer.WriteLine(value);
                                }

                                // The page is removed only after all of it is written, so the head
                                // of the buffer is always the page being written.
                                lock (sensorMessageBuffer) sensorMessageBuffer.RemoveAt(0);
                            }
                        } else {
                            Thread.Sleep(100);
                            // isOk is checked before Count. Once isOk is true, every Add has
                            // already happened, so an empty buffer at that point means all pages
                            // were written.
                            if (isOk && sensorMessageBuffer.Count <= 0) break;
                        }
                    }
                }

                // The polling loop runs on the calling thread, so this line is reached only after
                // the whole file is written.
                loading.Close();

                base.ShowPrompt(LangConfig.ExportCompleteMessageLabel);
            }
        }
    }

    /// <summary>
    /// Lists the mediator's links and adds, edits and deletes them through dialog windows; every
    /// action returns at once when CanUseable is false.
    /// </summary>
    public class LinkManageViewModel : SensorViewModelBase{
        //链路
        public ObservableCollection<Link> Links { get; set; }
        public DelegateCommand<String> LinkEditCommand { set; get; }
        public DelegateCommand<String> LinkDeleteCommand { set; get; }
        public LinkManageViewModel() {
            // Links is read once from the mediator in the constructor. LinkEdit searches
            // SensorMediator.Instance.Links, while LinkDelete searches and removes from this
            // property.
            this.Links = SensorMediator.Instance.Links;
            LinkEditCommand = new DelegateCommand<String>(this.LinkEdit);
            LinkDeleteCommand = new DelegateCommand<String>(this.LinkDelete);
        }

        /// <summary>
        /// 初始化链路类型表头
        /// </summary>
        public void InitDGListHeader(DataGrid dg) {
            if (null == dg) return;

            // Headers are set by position, so the grid needs at least five columns in this order.
            dg.Columns[0].Header = LangConfig.LinkNameLabel;
            dg.Columns[1].Header = LangConfig.CommunicationModeLabel;
            dg.Columns[2].Header = LangConfig.ProtocolNameLabel; ;
            dg.Columns[3].Header = LangConfig.SendIntervalLabel;
            dg.Columns[4].Header = LangConfig.OperateNameLabel;
        }

        //链路添加
        public void LinkAdd() {
            /*validate*/
            if (!this.CanUseable) {
                return;
            }
            LinkOperateWindow window = new LinkOperateWindow();
            window.WindowClosed += new EventHandler((s, e) => {
                // The window that closes is the sender, and the text of its ToString is shown as
                // the prompt.
                base.ShowPrompt(s.ToString());
            });
            window.ShowAddWindow();
        }

        //链路编辑
        public void LinkEdit(String strLinkId) {
            /*validate*/
            if (!this.CanUseable) {
                return;
            }
            // Convert.ToInt32 throws FormatException for text that is not a number, and returns 0
            // for null. An id that matches no link does nothing.
            int linkId = Convert.ToInt32(strLinkId);
            Link linkModel = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == linkId);
            if (null != linkModel) {
                LinkOperateWindow window = new LinkOperateWindow();
                window.WindowClosed += new EventHandler((s, e) => {
                    base.ShowPrompt(s.ToString());
                });
                window.ShowEditWindow(linkModel);
            }
        }

        //链路删除
        public void LinkDelete(String strId) {
            /*validate*/
            if (!this.CanUseable) {
                return;
            }
            int linkId = Convert.ToInt32(strId);
            Link linkModel = Links.FirstOrDefault(v => v.LinkId == linkId);
            if (null != linkModel) {
                MessageBoxWindow confirm = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = "确认要删除此链路吗？此删除不可恢复!", MsgBoxBtnType = InfMessageBoxButton.YesNO });
                confirm.ShowDialog();
                // A link that still has sensors is refused only after the user has confirmed the
                // delete.
                if (confirm.Result == InfMessageBoxResult.Yes) {//确认删除
                    if (linkModel.Sensors.Count > 0) {
                        base.ShowPrompt("请先删除该链路下设备，再删除该链路！");
                        return;
                    }
                    MessageBoxWindow loading = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel { ParentWindow = this.CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
                    loading.Show();

                    // At most the first gatherer bound to this link is stopped, then removed from
                    // the mediator's list, before the link itself is deleted.
                    var gatherDevice = SensorMediator.Instance.Gathers.FirstOrDefault(v => v.LinkId == linkModel.LinkId);
                    if (null != gatherDevice) {
                        gatherDevice.Stop();
                        SensorMediator.Instance.Gathers.Remove(gatherDevice);
                    }

                    // The link is removed from the in-memory collection first and then deleted in
                    // the repository by its id.
                    Links.Remove(linkModel);
                    SensorMediator.Instance.Repository.DeleteLink(linkModel.LinkId);

                    loading.Close();
                    base.ShowPrompt("删除链路成功！");
                }
            }
        }
    }
}
