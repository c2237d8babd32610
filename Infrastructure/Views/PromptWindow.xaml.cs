using System.Windows;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// Shows a message with one button that closes it.
    /// </summary>
    public partial class PromptWindow : Window
    {
        public PromptWindow(PromptViewModel viewModel)
        {
            InitializeComponent();
            viewModel.CurrentWindow = this;
            DataContext = viewModel;
            btnOK.Click += (s, e) => Close();
        }
    }
}
