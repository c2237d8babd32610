// Stand-in for the HappyPrint library's PrintHelper: prints a DataTable as a table, with the column
// names as its header row, through WPF's own print dialog.
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace HappyPrint
{
    public static class PrintHelper
    {
        /// <summary>
        /// Shows the print dialog and prints the table on the chosen printer; nothing is printed
        /// when the dialog is cancelled.
        /// </summary>
        public static void PrintDataTable(DataTable table)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var document = new FlowDocument
            {
                PageWidth = dialog.PrintableAreaWidth,
                PageHeight = dialog.PrintableAreaHeight,
                ColumnWidth = dialog.PrintableAreaWidth,
                PagePadding = new Thickness(40),
                FontSize = 11
            };
            var grid = new Table { CellSpacing = 0, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) };
            var rows = new TableRowGroup();
            rows.Rows.Add(Row(table.Columns, c => ((DataColumn)c).ColumnName, FontWeights.Bold));
            foreach (DataRow row in table.Rows)
            {
                rows.Rows.Add(Row(row.ItemArray, v => v == null ? "" : v.ToString(), FontWeights.Normal));
            }
            grid.RowGroups.Add(rows);
            document.Blocks.Add(grid);
            dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, table.TableName);
        }

        private static TableRow Row(System.Collections.IEnumerable values, System.Func<object, string> text, FontWeight weight)
        {
            var row = new TableRow { FontWeight = weight };
            foreach (var value in values)
            {
                row.Cells.Add(new TableCell(new Paragraph(new Run(text(value))))
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(0.5),
                    Padding = new Thickness(2)
                });
            }
            return row;
        }
    }
}
