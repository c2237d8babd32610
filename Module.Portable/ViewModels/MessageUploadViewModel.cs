/*
 * Collects stored readings from the portable device over the shared serial port and lets the user
 * save, export or delete them. PortableUprecord clears the list, asks the three host items to read
 * and sends "uprecord"; each line the port then delivers is queued to the dispatcher and parsed by
 * MessageCommand_Response. A header line is cached per channel in _headers, and a later record on
 * that channel is merged with it into a Message stamped with the ASN, BNA and BUS values.
 * PortableSave inserts all messages into SQLite in one transaction on a worker, then sends
 * "delrecord" and clears the list; DeleteMessage sends "delrecord" and clears without saving.
 */
using Infrastructure.Helpers;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CommonServiceLocator;
using Module.Portable.Commands;
using Module.Portable.FileHelper;
using Module.Portable.Transmission;
using SQLiteDBAccess;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Controls;

namespace Module.Portable.ViewModels
{
    /// <summary>
    /// 便携式校准仪通讯ViewModel
    /// </summary>
    public class MessageUploadViewModel : PortableViewModelBase
    {
        /// <summary>
        /// Rows shown to the user; filled only by merged header and record pairs, and cleared when
        /// an upload starts, after a successful save and on delete.
        /// </summary>
        public ObservableCollection<Message> Messages { get; private set; }

        public virtual HostConfigurationItemViewModel ASN { get; protected set; }

        public virtual HostConfigurationItemViewModel BNA { get; protected set; }

        public virtual HostConfigurationItemViewModel BUS { get; protected set; }

        /// <summary>
        /// Latest header per channel, indexed by the channel number, so slots cover channels 0 to
        /// 254; a channel outside that range throws on indexing and is caught and logged in
        /// MessageCommand_Response. Entries stay across uploads until a newer header for the same
        /// channel replaces them.
        /// </summary>
        private readonly Message[] _headers = new Message[255];

        public MessageUploadViewModel()
        {
            Messages = new ObservableCollection<Message>();
            // Host configuration items looked up by name; their current values are stamped on
            // every merged message.
            ASN = HostConfigurationItemViewModel.Create("ASN");
            BNA = HostConfigurationItemViewModel.Create("BNA");
            BUS = HostConfigurationItemViewModel.Create("BUS");

            #region event bind

            // The serial port comes from the service locator, so this view model hears the same
            // lines as any other subscriber to that port.
            var port = ServiceLocator.Current.GetInstance<ISerialPort>();

            port.DataReceived += sp_DataReceived;

            #endregion
        }

        #region Event Handlers

        private void sp_DataReceived(object sender, ReceivedEventArgs e)
        {
            // Parsing is queued through DispatcherHelper instead of running inside the event, so
            // Messages is changed via the dispatcher rather than on the thread that raised
            // DataReceived.
            DispatcherHelper.DispatcherBeginInvoke(() =>
                                                       {
                                                           MessageCommand_Response(e.Text);
                                                       });
        }

        private void MessageCommand_Response(string text)
        {
            try
            {
                // Every line from the port arrives here; lines that are neither a header nor a
                // record are ignored.
                if (Message.IsHeader(text))
                {
                    var message = Message.ParseHeader(text);
                    // A second header on the same channel overwrites the first, so records that
                    // follow merge with the newest one.
                    _headers[message.Channel] = message;
                }
                else if (Message.IsRecored(text))
                {
                    var record = Message.ParseRecord(text);
                    var header = _headers[record.Channel];
                    // A record whose channel has no cached header yet is dropped without notice.
                    if (header != null)
                    {
                        var message = Message.Merge(header, record);
                        // ConfigItemValue is read at merge time, so each message carries whatever
                        // values the three items hold at that moment.
                        message.SerialNumber = ASN.ConfigItemValue;
                        message.BNA = BNA.ConfigItemValue;
                        message.BUS = BUS.ConfigItemValue;
                        Messages.Add(message);
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure or out-of-range channel only drops that one line; it is logged
                // and no prompt is shown.
                Logger.Write(ex);
            }
        }

        #endregion

        /// <summary>
        /// Sets the nine column headers by position, so the grid must have at least nine columns in
        /// this order; the views call it on load and again on each language change.
        /// </summary>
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
        /// Order matters: the list is emptied before "uprecord" is sent, so replies to this request
        /// are not mixed with rows from an earlier upload.
        /// </summary>
        public void PortableUprecord()
        {
            Messages.Clear();
            ASN.Read();
            BNA.Read();
            BUS.Read();
            ServiceLocator.Current.GetInstance<ISerialPort>().WriteLine("uprecord");
            ShowPrompt(InfLang.ProcessingLabel);
        }

        /// <summary>
        /// 保存到数据库
        /// </summary>
        public void PortableSave()
        {
            // The database work runs on a worker so the UI stays responsive during the inserts.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (s, e) =>
                                           {
                                               // With no messages the worker returns at once,
                                               // touching neither database nor device, yet
                                               // RunWorkerCompleted still sees no error and calls
                                               // the mediator's PortableSave.
                                               if (Messages.Count <= 0)
                                               {
                                                   return;
                                               }
                                               #region Messages Save

                                               // Plain concatenation with no separator added, so
                                               // the configured path must start with its own
                                               // separator, e.g. "C:\app" plus "\data\p.db" gives
                                               // "C:\app\data\p.db".
                                               string dbPath = System.Environment.CurrentDirectory + Models.Configuration.Instance.PortableDBPath;
                                               using (var conn = new SQLiteConnection(@"data source=" + dbPath))
                                               {
                                                   using (var cmd = new SQLiteCommand())
                                                   {
                                                       conn.Open();
                                                       cmd.Connection = conn;
                                                       var helper = new SQLiteHelper(cmd);
                                                       // All inserts share one transaction, so the batch is
                                                       // committed together by the single Commit after the
                                                       // loop.
                                                       helper.BeginTransaction();

                                                       foreach (var mess in Messages)
                                                       {
                                                           var row = new Dictionary<string, object>();
                                                           row["SerialNumber"] = mess.SerialNumber;
                                                           row["Channel"] = mess.Channel;

                                                           row["Gas"] = mess.Gas;
                                                           row["Unit"] = mess.Unit;
                                                           row["Concentration"] = mess.Concentration;

                                                           // Time is stored as text in year-month-day order
                                                           // with four fractional-second digits, so it sorts as
                                                           // text in time order.
                                                           row["Time"] = mess.Time.ToString("yyyy-MM-dd HH:mm:ss.ffff");
                                                           row["StateId"] = mess.StateId;

                                                           row["BNA"] = mess.BNA;
                                                           row["BUS"] = mess.BUS;
                                                           helper.Insert("PortableMessage", row);
                                                       }
                                                       helper.Commit();
                                                       conn.Close();
                                                   }
                                               }
                                               #endregion

                                               // Sent only after Commit returns; an exception in
                                               // the insert loop skips this line, so the device
                                               // keeps its records when the save fails.
                                               ServiceLocator.Current.GetInstance<ISerialPort>().WriteLine("delrecord");
                                               // This code runs on the worker thread, so the clear
                                               // is posted to the dispatcher.
                                               DispatcherHelper.DispatcherBeginInvoke(() => Messages.Clear());
                                           };
            // Runs on the UI thread that started the worker. A failed open, insert or commit is
            // shown; nothing was saved then, so no save is announced.
            backgroundWorker.RunWorkerCompleted += (s, e) =>
                                                       {
                                                           if (e.Error != null)
                                                           {
                                                               ShowPrompt(e.Error.Message);
                                                               return;
                                                           }
                                                           // Reached after a successful save and also after the
                                                           // empty-list early return.
                                                           PortableMediator.Instance.PortableSave();
                                                       };
            backgroundWorker.RunWorkerAsync();
            // The prompt is shown as soon as the worker starts, before the save finishes.
            ShowPrompt(InfLang.ProcessingLabel);
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        public void PortableExport()
        {
            // The OleExcel exporter's FileFilter also serves as the dialog filter below.
            var export = new OleExcel();
            var fileVM = new FolderBrowserViewModel()
                             {
                                 ParentWindow = CurrentWindow,
                                 Filter = export.FileFilter,
                                 FileName = ""
                             };
            var fileDlg = new FolderBrowserWindow(fileVM);
            // ShowDialog returns a nullable bool; null is treated the same as a cancel.
            if (fileDlg.ShowDialog() ?? false)
            {
                var vm = new MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel };
                var msgWin = new MessageBoxWindow(vm);
                // Shown non-modally so the export can run; it is closed in the completion handler
                // whether or not the export failed.
                msgWin.Show();

                var work = new BackgroundWorker();
                work.DoWork += (s, e) =>
                                          {
                                              // Written here, off the UI thread, so the window
                                              // stays responsive. FileFilter doubles as the file
                                              // extension, e.g. folder "C:\out", name "a" and
                                              // filter ".xls" give "C:\out\a.xls".
                                              var path = fileDlg.SelectedPath + "\\" + fileDlg.FileName + export.FileFilter;
                                              // Writes with the create-table flag set, using the
                                              // column titles and property names Message provides,
                                              // over the current Messages.
                                              export.Export(path, true, Message.GetExportTitles(), Message.GetExportPropertyNames(), Messages);
                                          };
                work.RunWorkerCompleted += (s, e) =>
                                               {
                                                   // Closing the window is posted through the
                                                   // dispatcher before any error prompt.
                                                   DispatcherHelper.DispatcherBeginInvoke(() =>
                                                   {
                                                       msgWin.Close();
                                                       // A failed write is shown, not closed as done.
                                                       if (e.Error != null)
                                                       {
                                                           ShowPrompt(e.Error.Message);
                                                       }
                                                   });
                                               };
                work.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Unlike PortableSave, this erases the device's records and the local list right away on
        /// the calling thread, with nothing written to the database.
        /// </summary>
        public void DeleteMessage()
        {
            ServiceLocator.Current.GetInstance<ISerialPort>().WriteLine("delrecord");
            Messages.Clear();
            ShowPrompt(LangConfig.DeleteLabel);
        }

    }
}
