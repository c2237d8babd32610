/*
 * Links the window and the view model, lets the view model choose the visible buttons, then binds
 * it; each button records its result and closes the window.
 */
using System.Windows;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// Shows the view model's text with the buttons its MsgBoxBtnType names; Result is the button
    /// it was closed with.
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public InfMessageBoxResult Result { get; private set; }

        public MessageBoxWindow(MessageBoxViewModel viewModel)
        {
            InitializeComponent();
            viewModel.CurrentWindow = this;
            // WPF does not accept as owner a window that has not been shown yet, so a null or
            // unloaded parent leaves the box unowned.
            if (viewModel.ParentWindow != null && viewModel.ParentWindow.IsLoaded)
                Owner = viewModel.ParentWindow;
            viewModel.ChangeMsgBoxBtnVisible();
            DataContext = viewModel;

            btnOK.Click += (s, e) => CloseWith(InfMessageBoxResult.OK);
            btnYes.Click += (s, e) => CloseWith(InfMessageBoxResult.Yes);
            btnNo.Click += (s, e) => CloseWith(InfMessageBoxResult.No);
            btnCancel.Click += (s, e) => CloseWith(InfMessageBoxResult.Cancel);
        }

        private void CloseWith(InfMessageBoxResult result)
        {
            // Set before Close, so a caller reading Result after ShowDialog sees the button.
            // Closing by other means leaves it at None.
            Result = result;
            Close();
        }
    }
}
