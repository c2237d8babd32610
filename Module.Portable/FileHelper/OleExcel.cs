using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Module.Portable.FileHelper
{
    /// <summary>
    /// Writes rows to an Excel workbook (.xls, an OLE compound document) on its first sheet: a new
    /// file with a title row when isCreateTable is set, otherwise the rows go below those already in
    /// the file.
    /// </summary>
    public class OleExcel : IExportFile
    {
        public string FileFilter
        {
            get { return ".xls"; }
        }

        public void Export<T>(string filePath, bool isCreateTable, IEnumerable<string> titles, IEnumerable<string> propertyNames, IEnumerable<T> rows)
        {
            IWorkbook workbook;
            ISheet sheet;
            if (isCreateTable)
            {
                workbook = new HSSFWorkbook();
                sheet = workbook.CreateSheet();
                WriteRow(sheet.CreateRow(0), titles.Cast<object>());
            }
            else
            {
                using (Stream file = File.OpenRead(filePath))
                {
                    workbook = new HSSFWorkbook(file);
                }
                sheet = workbook.GetSheetAt(0);
            }

            var properties = propertyNames.Select(name => typeof(T).GetProperty(name)).ToList();
            foreach (T row in rows)
            {
                WriteRow(sheet.CreateRow(sheet.LastRowNum + 1), properties.Select(p => p.GetValue(row, null)));
            }

            using (Stream file = File.Create(filePath))
            {
                workbook.Write(file);
            }
        }

        /// <summary>
        /// Numbers go in as numbers, times as "yyyy-MM-dd HH:mm:ss", anything else as text.
        /// </summary>
        private static void WriteRow(IRow row, IEnumerable<object> values)
        {
            int column = 0;
            foreach (object value in values)
            {
                ICell cell = row.CreateCell(column++);
                if (value is int || value is double)
                {
                    cell.SetCellValue(Convert.ToDouble(value));
                }
                else if (value is DateTime)
                {
                    cell.SetCellValue(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    cell.SetCellValue(Convert.ToString(value));
                }
            }
        }
    }
}
