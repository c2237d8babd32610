/*
 * Queries a local SQLite table of portable-device messages through filters the user picks: a date
 * range, a serial number, a gas and a working state. The constructor fills the serial number and
 * gas choices from distinct database values on a background worker and keeps the "all" entries in
 * sync with language changes and newly saved device data. Search counts the matching rows into
 * RecordCount and refreshes the pager, PageChanged loads one page into PageModels, ExportMessage
 * writes every match to a file in 3000-row chunks, and DeleteMessage removes the matches. Every
 * query builds the same WHERE clause from the current selections, and its placeholders and
 * parameters must be added in the same order.
 */
using Module.Portable.FileHelper;
using Infrastructure;
using Infrastructure.Helpers;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Portable.Commands;
using Module.Portable.Models;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Env = System.Environment;
using SQLite = System.Data.SQLite;

namespace Module.Portable.ViewModels
{
    public class MessageQueryViewModel : PortableViewModelBase
    {
        private List<IEnumerable<Message>> messageBuffer = new List<IEnumerable<Message>>();

        private IEnumerable<Message> exportMessages;

        /// <summary>
        /// Set by Search from a count query and read by ExportMessage to work out how many chunks
        /// to export, so an export reflects the most recent Search.
        /// </summary>
        private int recordCount;
        /// <summary>
        /// 记录数量
        /// </summary>
        public int RecordCount
        {
            get { return recordCount; }
            set
            {
                recordCount = value;
                RaisePropertyChanged("RecordCount");
            }
        }

        /// <summary>
        /// Key 0 marks the "all serial numbers" entry, which adds no serial number filter; other
        /// keys filter on Value. The query builders read Key, so a selection must be set whenever a
        /// query runs.
        /// </summary>
        private Mapper<int, string> currentSerialNumber;
        /// <summary>
        /// 当前出厂编号
        /// </summary>
        public Mapper<int, string> CurrentSerialNumber
        {
            get { return currentSerialNumber; }
            set
            {
                currentSerialNumber = value;
                RaisePropertyChanged("CurrentSerialNumber");
            }
        }

        /// <summary>
        /// Key 0 marks the "all gases" entry; any other entry filters the query on its Value text.
        /// </summary>
        private Mapper<int, string> currentGas;
        /// <summary>
        /// 当前气体
        /// </summary>
        public Mapper<int, string> CurrentGas
        {
            get { return currentGas; }
            set
            {
                currentGas = value;
                RaisePropertyChanged("CurrentGas");
            }
        }

        /// <summary>
        /// Key -1 marks the "all states" entry, which InitQuerySqlState turns into a "stateId &gt;
        /// -1" condition instead of an equality test.
        /// </summary>
        private Mapper<int, string> currentStateName;
        /// <summary>
        /// 当前状态
        /// </summary>
        public Mapper<int, string> CurrentStateName
        {
            get { return currentStateName; }
            set
            {
                currentStateName = value;
                RaisePropertyChanged("CurrentStateName");
            }
        }

        /// <summary>
        /// 传感器出厂编号结合
        /// </summary>
        public ObservableCollection<Mapper<int, string>> SerialNumbers { get; private set; }

        /// <summary>
        /// 传感器类型集合
        /// </summary>
        public ObservableCollection<Mapper<int, string>> Gases { get; private set; }

        /// <summary>
        /// 状态名称集合
        /// </summary>
        public ObservableCollection<Mapper<int, string>> StateNames { get; private set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 消息数据
        /// </summary>
        public ObservableCollection<Message> PageModels { get; set; }

        public DelegateCommand<DataPager> PageChangedCommand { get; set; }
        public DelegateCommand<DataPager> SearchCommand { get; set; }

        /// <summary>
        /// Seeds each list with its "all" entry and selects it, so the first query is unfiltered.
        /// It then wires commands and event handlers and starts the background load of serial
        /// numbers and gases.
        /// </summary>
        public MessageQueryViewModel()
        {
            //初始化集合数据
            SerialNumbers = new ObservableCollection<Mapper<int, string>>();
            Gases = new ObservableCollection<Mapper<int, string>>();
            StateNames = new ObservableCollection<Mapper<int, string>>();
            
            //初始化“所有传感器”ID为0
            SerialNumbers.Add(new Mapper<int, string>()
            {
                Key = 0,
                Value = LangConfig.AllSerialNumberLabel
            });

            //初始化“所有气体”ID为0
            Gases.Add(new Mapper<int, string>()
            {
                Key = 0,
                Value = LangConfig.AllGasLabel
            });

            CurrentSerialNumber = SerialNumbers.FirstOrDefault();
            CurrentGas = Gases.FirstOrDefault();
            RecordCount = 0;

            //初始化工况状态
            InitStateName();

            //查询指令
            SearchCommand = new DelegateCommand<DataPager>(Search);

            //选页触发指令
            PageChangedCommand = new DelegateCommand<DataPager>(PageChanged);

            // Both dates default to today; the queries extend EndDate to 23:59:59, so the default
            // range covers the whole current day.
            StartDate = DateTime.Now.Date;
            EndDate = DateTime.Now.Date;
            PageModels = new ObservableCollection<Message>();

            //生成报表数据集合
            exportMessages = new ObservableCollection<Message>();

            //监听语言切换事件
            PortableLang.LanguageChanged += (s, e) =>
            {
                // On a language switch the state list is rebuilt, and only the index 0 "all"
                // entries of the gas and serial lists are replaced. Entries loaded from the
                // database hold data values, not labels, so they stay.
                InitStateName();
                // The selection is cleared before its item is removed and set again after the
                // relabelled entry is inserted, so it never points at an item that is no longer in
                // the list.
                CurrentGas = null;
                Gases.RemoveAt(0);
                Gases.Insert(0, new Mapper<int, string>()
                {
                    Key = 0,
                    Value = LangConfig.AllGasLabel
                });
                CurrentGas = Gases.FirstOrDefault();
                CurrentSerialNumber = null;
                SerialNumbers.RemoveAt(0);
                SerialNumbers.Insert(0, new Mapper<int, string>()
                {
                    Key = 0,
                    Value = LangConfig.AllSerialNumberLabel
                });
                CurrentSerialNumber = SerialNumbers.FirstOrDefault();
            };

            //监听便携式设备通信数据获取事件
            PortableMediator.PortableSaved += (s, e) =>
            {
                // Newly saved device data can bring new serial numbers or gases, so both lists are
                // rebuilt from scratch: the "all" entry goes back first at index 0, then the
                // database values are reloaded.
                SerialNumbers.Clear();
                Gases.Clear();
                CurrentSerialNumber = null;
                CurrentGas = null;
                SerialNumbers.Add(new Mapper<int, string>()
                {
                    Key = 0,
                    Value = LangConfig.AllSerialNumberLabel
                });
                Gases.Add(new Mapper<int, string>()
                {
                    Key = 0,
                    Value = LangConfig.AllGasLabel
                });
                InitCmbGasData();
                InitCmbSerialNumberData();
                // Index 0 is the "all" entry added above, so the selection returns to no filter
                // after the reload.
                CurrentGas = Gases.FirstOrDefault();
                CurrentSerialNumber = SerialNumbers.FirstOrDefault();
            };

            // The database reads run on a worker thread so the constructor returns without waiting
            // for them. Each list entry is handed to DispatcherHelper instead of being added on
            // the worker thread.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate
            {
                //初始化传感器型号类型集合
                InitCmbGasData();

                //初始化传感器出厂编号集合
                InitCmbSerialNumberData();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 初始化传感器出厂编号集合
        /// </summary>
        private void InitCmbSerialNumberData()
        {
            IEnumerable<Message> serialNumbers = null;
            // The configured database path is appended straight after the current directory with
            // no separator inserted; every query in this class opens its connection the same way.
            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select distinct SerialNumber from portablemessage");
                    DataTable dt = sh.Select(sb.ToString());

                    serialNumbers = ModelConvertHelper<Message>.ConvertToModel(dt);

                    conn.Close();
                }
            }

            int i = 1;
            //添加出厂编号
            foreach (var item in serialNumbers)
            {
                //前端UI线程添加
                DispatcherHelper.DispatcherBeginInvoke(() => SerialNumbers.Add(new Mapper<int, string>()
                {
                    Key = i,
                    Value = item.SerialNumber
                }));
                i += 1;
            }
        }

        /// <summary>
        /// 初始化传感器型号类型集合
        /// </summary>
        private void InitCmbGasData()
        {
            IEnumerable<Message> gases = null;
            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select distinct Gas from portablemessage");
                    DataTable dt = sh.Select(sb.ToString());

                    gases = ModelConvertHelper<Message>.ConvertToModel(dt);

                    conn.Close();
                }
            }

            int i = 1;
            foreach (var item in gases)
            {
                //前端UI线程添加
                DispatcherHelper.DispatcherBeginInvoke(() => Gases.Add(new Mapper<int, string>()
                {
                    Key = i,
                    Value = item.Gas
                }));

                i += 1;
            }
        }

        /// <summary>
        /// 初始化工况状态
        /// </summary>
        private void InitStateName()
        {
            // The selection is cleared before the list is emptied so it does not refer to a
            // removed item. It is set again to the first entry at the end.
            CurrentStateName = null;
            StateNames.Clear();

            //初始化“所有工况”ID为-1
            StateNames.Add(new Mapper<int, string>()
            {
                Key = -1,
                Value = LangConfig.AllStateLabel
            });

            //初始化工况标识
            foreach (Mapper<int, string> item in LangConfig.SensorStateNames)
            {
                // After the -1 "all" entry, the state names come from LangConfig in the current
                // language, each keeping its own key as the state id used in queries.
                StateNames.Add(item);
            }

            CurrentStateName = StateNames.FirstOrDefault();
        }

        /// <summary>
        /// 初始化列表标题
        /// </summary>
        /// <param name="dg"></param>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg != null)
            {
                dg.Columns[0].Header = LangConfig.SerialNumberLabel;
                dg.Columns[1].Header = LangConfig.OperatorLabel;
                dg.Columns[2].Header = LangConfig.LocationLabel;
                dg.Columns[3].Header = LangConfig.ChannelLabel;
                dg.Columns[4].Header = LangConfig.GasLabel;
                dg.Columns[5].Header = LangConfig.ValueLabel;
                dg.Columns[6].Header = LangConfig.UnitLabel;
                dg.Columns[7].Header = LangConfig.AlarmLabel;
                dg.Columns[8].Header = LangConfig.DateLabel;
            }
        }

        /// <summary>
        /// 导出报表
        /// </summary>
        public void ExportMessage()
        {
            OleExcel export = new OleExcel();
            
            //选择保存文件路径
            FolderBrowserViewModel vm = new FolderBrowserViewModel()
            {
                ParentWindow = CurrentWindow,
                Filter = export.FileFilter,
                FileName = "",
            };
            FolderBrowserWindow fileDlg = new FolderBrowserWindow(vm);

            // A cancelled dialog ends the method with nothing written.
            if (fileDlg.ShowDialog() == true)
            {
                //添加进度条
                MessageBoxWindow msgWin = new MessageBoxWindow(new MessageBoxViewModel()
                {
                    ParentWindow = CurrentWindow,
                    MessageBoxText = InfLang.ProcessingLabel
                });
                msgWin.Show();

                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate
                {
                    // Queries and file writing run here, off the UI thread, so the window stays
                    // responsive during a long export.
                    // The file name gets the filter string appended directly after the chosen
                    // folder and name.
                    string path = fileDlg.SelectedPath + "\\" + fileDlg.FileName + export.FileFilter;

                    // Each chunk is one database query of at most 3000 rows, so the full result
                    // set is never loaded at once.
                    int pageSize = 3000;
                    int chunkCount;

                    // Number of chunks rounded up. For example, 7000 records with 3000 per
                    // chunk gives 7000 / 3000 = 2 remainder 1000, so 3 chunks. Zero records
                    // gives no chunks and no export call.
                    int m = RecordCount % pageSize;
                    if (m != 0)
                    {
                        chunkCount = RecordCount / pageSize + 1;
                    }
                    else
                    {
                        chunkCount = RecordCount / pageSize;
                    }

                    for (int i = 1; i <= chunkCount; i++)
                    {
                        // True only for the first chunk. Every later chunk calls Export with
                        // createExcel false and the same path.
                        bool createExcel = i == 1;
                        // The loop index is passed as a one-based page number, so chunk 2 reads
                        // rows 3001 to 6000 of the newest-first order.
                        export.Export<Message>(path, createExcel, Message.GetExportTitles(), Message.GetExportPropertyNames(), GetMessages(i, pageSize));
                    }
                };
                // RunWorkerCompleted receives any exception thrown in DoWork through e.Error,
                // which is why the check below can report a failed export.
                worker.RunWorkerCompleted += (s, e) =>
                {
                    //前端UI线程添加
                    DispatcherHelper.DispatcherBeginInvoke(() =>
                    {
                        msgWin.Close();
                        // A failed query or write ends the export; say so instead of closing as if
                        // it had succeeded.
                        if (e.Error != null)
                        {
                            ShowPrompt(e.Error.Message);
                        }
                    });
                };
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 删除消息
        /// </summary>
        public void DeleteMessage()
        {
            //添加进度条
            MessageBoxWindow msgWin = new MessageBoxWindow(new MessageBoxViewModel()
            {
                ParentWindow = CurrentWindow,
                MessageBoxText = InfLang.ProcessingLabel
            });
            msgWin.Show();

            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" delete from portablemessage");
                    sb.Append(" where Time between ? and ?");

                    // The end bound is the last second of EndDate's day, so for a range from March
                    // 1 to March 1, rows from 00:00:00 through 23:59:59 match.
                    List<object> parameters = new List<object>() { StartDate, EndDate.Date.Add(new TimeSpan(23, 59, 59)) };
                    InitQuerySqlSerialNumber(ref sb, CurrentSerialNumber, parameters);
                    InitQuerySqlGas(ref sb, CurrentGas, parameters);
                    // The state placeholder comes after any serial number and gas placeholders, so
                    // its parameter is added last here to keep the positions aligned.
                    InitQuerySqlState(ref sb, CurrentStateName.Key);
                    parameters.Add(CurrentStateName.Key);

                    int rowCount = sh.Execute(sb.ToString(), parameters.ToArray());

                    // The page shown is cleared only when at least one row was deleted.
                    if (rowCount > 0) PageModels.Clear();

                    conn.Close();
                }
            }

            msgWin.Close();
        }

        /// <summary>
        /// 选页触发
        /// </summary>
        /// <param name="dataPager"></param>
        public void PageChanged(DataPager dataPager)
        {
            var messages = GetMessages(dataPager.PageIndex, dataPager.PageSize);
            PageModels.Clear();

            foreach (var item in messages)
            {
                //状态名转换
                Mapper<int, string> mapper = PortableLang.Instance.SensorStateNames.FirstOrDefault(v => v.Key == item.StateId);
                if (mapper != null)
                {
                    item.State = mapper.Value;
                }

                PageModels.Add(item);
            }
        }

        /// <summary>
        /// 查询消息
        /// </summary>
        public void Search(DataPager dataPager)
        {
            // Only the order of the dates is checked; equal dates are allowed and select a single
            // whole day.
            if (StartDate > EndDate)
            {
                //提示日期错误信息
                base.ShowPrompt(InfLang.ErrorSelectDateLabel);
                return;
            }

            //添加进度条
            MessageBoxWindow msgWin = new MessageBoxWindow(new MessageBoxViewModel()
            {
                ParentWindow = CurrentWindow,
                MessageBoxText = InfLang.ProcessingLabel
            });
            msgWin.Show();

            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select count(*) from portablemessage");
                    sb.Append(" where Time between ? and ?");

                    List<object> parameters = new List<object>() { StartDate, EndDate.Date.Add(new TimeSpan(23, 59, 59)) };
                    InitQuerySqlSerialNumber(ref sb, CurrentSerialNumber, parameters);
                    InitQuerySqlGas(ref sb, CurrentGas, parameters);
                    InitQuerySqlState(ref sb, CurrentStateName.Key);
                    parameters.Add(CurrentStateName.Key);

                    // The count uses the same clause and parameter order as GetMessages, so
                    // RecordCount matches the rows the pages and the export will return.
                    RecordCount = Convert.ToInt32(sh.ExecuteScalar(sb.ToString(), parameters.ToArray()));

                    conn.Close();
                }
            }

            // The pager is refreshed only after RecordCount has its new value.
            dataPager.RefreshDataPage();

            msgWin.Close();
            // The no-data prompt comes after the processing window is closed, so the two windows
            // do not overlap.
            if (RecordCount == 0)
            {
                base.ShowPrompt(InfLang.NoDataLabel);
            }
        }

        /// <summary>
        /// 获取消息信息
        /// </summary>
        private IEnumerable<Message> GetMessages(int startIndex, int pageSize)
        {
            IEnumerable<Message> messages = null;
            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select * from portablemessage");
                    sb.Append(" where Time between ? and ?");

                    List<object> parameters = new List<object>() { StartDate, EndDate.Date.Add(new TimeSpan(23, 59, 59)) };
                    InitQuerySqlSerialNumber(ref sb, CurrentSerialNumber, parameters);
                    InitQuerySqlGas(ref sb, CurrentGas, parameters);
                    InitQuerySqlState(ref sb, CurrentStateName.Key);
                    parameters.Add(CurrentStateName.Key);

                    // Ordering by Time descending puts the newest rows on page 1 and keeps the
                    // page boundaries stable between calls for the same data.
                    sb.Append(" order by  Time desc");
                    sb.Append(" limit ? offset ?");
                    parameters.Add(pageSize);
                    parameters.Add((startIndex - 1) * pageSize);

                    DataTable dt = sh.Select(sb.ToString(), parameters.ToArray());
                    messages = ModelConvertHelper<Message>.ConvertToModel(dt);

                    conn.Close();
                }
            }

            return messages;
        }

        /// <summary>
        /// 获取消息信息
        /// </summary>
        private IEnumerable<Message> GetMessages()
        {
            IEnumerable<Message> messages = null;
            using (var conn = new SQLite.SQLiteConnection("data source=" + Env.CurrentDirectory + Configuration.Instance.PortableDBPath))
            {
                using (SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    SQLiteDBAccess.SQLiteHelper sh = new SQLiteDBAccess.SQLiteHelper(cmd);

                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select * from portablemessage");
                    sb.Append(" where Time between ? and ?");

                    List<object> parameters = new List<object>() { StartDate, EndDate.Date.Add(new TimeSpan(23, 59, 59)) };
                    InitQuerySqlSerialNumber(ref sb, CurrentSerialNumber, parameters);
                    InitQuerySqlGas(ref sb, CurrentGas, parameters);
                    InitQuerySqlState(ref sb, CurrentStateName.Key);
                    parameters.Add(CurrentStateName.Key);

                    sb.Append(" order by  Time desc");

                    DataTable dt = sh.Select(sb.ToString(), parameters.ToArray());
                    messages = ModelConvertHelper<Message>.ConvertToModel(dt);

                    conn.Close();
                }
            }

            return messages;
        }

        /// <summary>
        /// 根据工况状态值，拼接Sql语句
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="stateId"></param>
        private void InitQuerySqlState(ref StringBuilder sb, int stateId)
        {
            if (stateId < 0)
            {
                sb.Append(" and stateId >?");
            }
            else
            {
                sb.Append(" and stateId=?");
            }
        }

        /// <summary>
        /// 根据传感器类型，拼接Sql语句
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="gas"></param>
        /// <param name="parameters"></param>
        private void InitQuerySqlGas(ref StringBuilder sb, Mapper<int, string> gas, List<object> parameters)
        {
            if (gas.Key != 0)
            {
                sb.Append(" and gas=?");
                parameters.Add(gas.Value);
            }
        }

        /// <summary>
        /// 根据传感器出厂编号，拼接Sql语句
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="serialNumber"></param>
        /// <param name="parameters"></param>
        private void InitQuerySqlSerialNumber(ref StringBuilder sb, Mapper<int, string> serialNumber, List<object> parameters)
        {
            if (serialNumber.Key != 0)
            {
                sb.Append(" and serialnumber=? ");
                parameters.Add(serialNumber.Value);
            }
        }

    }
}
