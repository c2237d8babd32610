/*
 * Tests that OleExcel.Export can write a sheet in chunks to one file. The first chunk starts the
 * sheet and a later chunk goes below it. The result is read back with NPOI's HSSFWorkbook.
 */
using System.IO;
using Module.Portable;
using Module.Portable.FileHelper;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Tests.Portable
{
    public class OleExcelTests
    {
        [Fact]
        public void LaterChunksGoBelowTheFirstInTheSameSheet()
        {
            var export = new OleExcel();
            // FileFilter serves as the file extension here, and a random name keeps runs apart.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + export.FileFilter);
            var titles = new[] { "Channel", "Gas", "Value" };
            var names = new[] { "Channel", "Gas", "Concentration" };

            // The first call, with true, writes the title row and its data. The second, with
            // false, adds only its data row.
            export.Export(path, true, titles, names, new[] { new Message { Channel = 1, Gas = "CH4", Concentration = 2.5 } });
            export.Export(path, false, titles, names, new[] { new Message { Channel = 2, Gas = "CO", Concentration = 7 } });

            HSSFWorkbook workbook;
            using (var file = File.OpenRead(path))
            {
                // The workbook is read completely and the stream is closed before the file is
                // deleted.
                workbook = new HSSFWorkbook(file);
            }
            File.Delete(path);
            var sheet = workbook.GetSheetAt(0);
            // LastRowNum is zero-based, so 2 means the title row plus the two data rows.
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal("Gas", sheet.GetRow(0).GetCell(1).StringCellValue);
            // Column 2 holds Concentration because the names array puts it third.
            Assert.Equal(2.5, sheet.GetRow(1).GetCell(2).NumericCellValue);
            Assert.Equal("CO", sheet.GetRow(2).GetCell(1).StringCellValue);
        }
    }
}
