using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// Previews the content of the window it is shown over and prints it on the chosen printer,
    /// page size and orientation.
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        private Visual content;

        public PrintPreviewWindow()
        {
            InitializeComponent();
            cmbOrientation.ItemsSource = new[] { PageOrientation.Portrait, PageOrientation.Landscape };
            btnCancel.Click += (s, e) => Close();
            btnPrint.Click += (s, e) => Print();
        }

        /// <summary>
        /// Shows the window modally over owner, previewing the owner's content.
        /// </summary>
        public void ShowWindow(Window owner)
        {
            var viewModel = new PrintPreviewViewModel { CurrentWindow = this, ParentWindow = owner };
            // The view model fills its printers on the dispatcher, before Loaded runs.
            Loaded += (s, e) => DataContext = viewModel;
            if (owner != null && owner.IsLoaded)
            {
                Owner = owner;
                content = owner.Content as Visual;
                rectPreview.Fill = new VisualBrush(content) { Stretch = Stretch.Uniform };
            }
            ShowDialog();
        }

        private void Print()
        {
            var viewModel = DataContext as PrintPreviewViewModel;
            if (viewModel == null || viewModel.CurrentPrintQueue == null || content == null)
                return;
            var dialog = new PrintDialog { PrintQueue = viewModel.CurrentPrintQueue };
            dialog.PrintTicket.PageMediaSize = viewModel.CurrentPageSize;
            dialog.PrintTicket.PageOrientation = viewModel.CurrentPageOrientation;
            dialog.PrintVisual(content, viewModel.WindowTitle);
            Close();
        }
    }
}
