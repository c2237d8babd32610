/*
 * Drives the safety-production summary screen: it exposes fixed image URIs and today's date, and
 * opens the history and print-preview windows. It also exports the per-area alarm list to CSV.
 * CountSensorAlarmByArea rebuilds that list, held by SensorMediator, from the repository. The
 * export and the history window read the same shared list, so they only see what the last
 * CountSensorAlarmByArea call loaded.
 */
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Sensor.Models;
using Module.Sensor.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using Configuration = Module.Sensor.Models.Configuration;

namespace Module.Sensor.ViewModels
{
    public class SafeProductViewModel : SensorViewModelBase
    {
        String reportDateTime;

        String warnLabel;

        public String SafeUri { get; private set; }

        public String SafeTopUri { get; private set; }

        public String ReportDateTime
        {
            get { return reportDateTime; }
            set { reportDateTime = value; RaisePropertyChanged("ReportDateTime"); }
        }

        public String WarnLabel
        {
            get { return warnLabel; }
            set { warnLabel = value; RaisePropertyChanged("WarnLabel"); }
        }



        public SafeProductViewModel()
            : base()
        {
            // siteoforigin pack URIs resolve against the application's launch location, so these
            // images are loose files next to the program rather than embedded resources.
            SafeUri = "pack://siteoforigin:,,,/Resources/Pic/safePic/safe.png";
            SafeTopUri = "pack://siteoforigin:,,,/Resources/Pic/safePic/top.png";


            // Taken once at construction and not updated while the view model lives.
            ReportDateTime = DateTime.Now.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// 打开查看历史记录窗口
        /// </summary>
        public void OpenSafeHistoryWindow()
        {
            SafeProductHistoryWindow window = new SafeProductHistoryWindow();
            window.ShowWindow(CurrentWindow);
        }

        /// <summary>
        /// 打开打印历史记录窗口
        /// </summary>
        public void OpenPrintHistoryWindow()
        {
            PrintPreviewWindow window = new PrintPreviewWindow();
            window.ShowWindow(CurrentWindow);
        }

        /// <summary>
        /// 打开导出历史记录窗口
        /// </summary>
        public void OpenExportHistoryWindow()
        {
            String name = LangConfig.SafeHistoryLabel + "-";
            var folder = new FolderBrowserViewModel() { ParentWindow = CurrentWindow, Filter = LangConfig.FilterLabel, FileName = name };
            var dialog = new FolderBrowserWindow(folder);
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                // Same export as SafeProductHistoryViewModel: the fixed .CSV extension is
                // appended, any existing file is overwritten, and columns follow the configured
                // export map.
                string fileName = dialog.SelectedPath + "\\" + dialog.FileName + ".CSV";
                var w = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
                w.Show();

                var columnHeaders = Configuration.Instance.ExportSensorAlramMaps.Select(m => new Mapper<string, string>() { Key = m.Property, Value = m.Description });
                var columns = columnHeaders.Join(typeof(SensorAlarm).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);
                using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default))
                {
                    string header = string.Join(",", columnHeaders.Select(m => m.Value));
                    sw.WriteLine(header);

                    foreach (SensorAlarm item in SensorMediator.Instance.SensorAlarmByAreaList)
                    {
                        string line = string.Join(",", columns.Select(p => p.GetValue(item, null)));
                        sw.WriteLine(line);
                    }
                }

                w.Close();
                ShowPrompt(LangConfig.ExportCompleteMessageLabel);
            }
        }

        #region 报警信息

        /// <summary>
        /// 初始化查看历史记录窗口的报警信息
        /// </summary>
        public void CountSensorAlarmByArea()
        {
            int count = 0;
            // Cleared first so repeated calls do not duplicate rows; because the collection is
            // shared, bound views update as items are added.
            SensorMediator.Instance.SensorAlarmByAreaList.Clear();
            foreach (SensorAlarm item in SensorMediator.Instance.Repository.GetSensorAlarmByAreaList())
            {
                // Rows whose AreaId matches no known area are still added, just without area, gas
                // or user names.
                Area area = SensorMediator.Instance.Areas.FirstOrDefault(v => item.AreaId == v.AreaId);
                if (area != null)
                {
                    item.AreaName = area.AreaName;
                    item.GasName = area.GetAreaGasName();
                    // Every matched row gets the same fixed on-duty label.
                    item.UserName = "值班员";
                }
                // Sums AlarmCount over all rows, matched or not; for example, counts of 3 and 4
                // give 7.
                count += item.AlarmCount;
                SensorMediator.Instance.SensorAlarmByAreaList.Add(item);
            }
            // Both placeholders are {0}, so with a total of 7 the label shows 7 warnings and 7
            // hazards cleared.
            WarnLabel = String.Format("累计预警 {0} 次，消除隐患 {0} 次", count);
        }

        #endregion
    }
}
