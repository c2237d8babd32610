/*
 * Backs the safety-history window by showing the mediator's per-area alarm summary list, labelling
 * its grid columns and exporting that list to CSV. Export asks for a folder and a file name. It
 * then writes a header from the configured export map, followed by one row per alarm whose mapped
 * properties are read by reflection.
 */
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Sensor.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using Configuration = Module.Sensor.Models.Configuration;

namespace Module.Sensor.ViewModels
{
    public class SafeProductHistoryViewModel : SensorViewModelBase
    {
        public ObservableCollection<SensorAlarm> SensorAlarmByAreaList { get; set; }
        public SafeProductHistoryViewModel()
            : base()
        {
            WindowTitle = LangConfig.SafeHistoryLabel;
            // Shares the mediator's collection filled by
            // SafeProductViewModel.CountSensorAlarmByArea, so this window shows whatever that call
            // last loaded.
            SensorAlarmByAreaList = SensorMediator.Instance.SensorAlarmByAreaList;
        }


        // 设置报警信息表头
        public void InitDGListHeader(DataGrid dg)
        {
            // Headers are set by index, so the grid must have at least five columns in this order.
            if (dg == null) { return; }
            dg.Columns[0].Header = LangConfig.AreaNameLabel;
            dg.Columns[1].Header = LangConfig.MonitorObjLabel;
            dg.Columns[2].Header = "预警次数";
            dg.Columns[3].Header = "消除隐患次数";
            dg.Columns[4].Header = "值班人员";
        }

        public void OpenExportHistoryWindow()
        {
            String name = LangConfig.SafeHistoryLabel + "-";
            var folder = new FolderBrowserViewModel() { ParentWindow = CurrentWindow, Filter = LangConfig.FilterLabel, FileName = name };
            var dialog = new FolderBrowserWindow(folder);
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                // The path is built as folder, backslash, chosen name and a fixed .CSV extension.
                string fileName = dialog.SelectedPath + "\\" + dialog.FileName + ".CSV";
                var w = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
                w.Show();

                // Pairs each configured property name with its column caption, keeping
                // configuration order.
                var columnHeaders = Configuration.Instance.ExportSensorAlramMaps.Select(m => new Mapper<string, string>() { Key = m.Property, Value = m.Description });
                // Join keeps map order and matches SensorAlarm properties by exact name, yielding
                // the PropertyInfo used to read each cell.
                var columns = columnHeaders.Join(typeof(SensorAlarm).GetProperties(), m => m.Key, p => p.Name, (m, p) => p);
                // Overwrites any existing file and writes in the system's default code page.
                using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default))
                {
                    string header = string.Join(",", columnHeaders.Select(m => m.Value));
                    sw.WriteLine(header);

                    foreach (SensorAlarm item in SensorMediator.Instance.SensorAlarmByAreaList)
                    {
                        // Values are joined with commas exactly as formatted, and a null property
                        // value becomes an empty cell.
                        string line = string.Join(",", columns.Select(p => p.GetValue(item, null)));
                        sw.WriteLine(line);
                    }
                }

                w.Close();
                ShowPrompt(LangConfig.ExportCompleteMessageLabel);
            }
        }
    }
}
