/*
 * A modal folder picker that lists entries from ExplorerHelper.GetBrowserItems and keeps the open
 * folder in currentPath. Double-clicking an item and the up button both go through Open, which
 * replaces the view model's item list, the path box and currentPath together. OK takes the
 * selected item's full path, or else the open folder, and closes with a true result only when one
 * of them is non-null. The file name comes straight from the view model.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Infrastructure.Helpers;
using Infrastructure.Models;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// Picks a folder and a file name: double-click opens a folder, ".." goes up, OK takes the
    /// selected folder or else the open one.
    /// </summary>
    public partial class FolderBrowserWindow : Window
    {
        private readonly FolderBrowserViewModel viewModel;
        /// <summary>
        /// Null until the first Open call, and again while the drive list is shown after
        /// Open(null).
        /// </summary>
        private string currentPath;

        public string SelectedPath { get; private set; }

        public string FileName
        {
            get { return viewModel.FileName; }
        }

        public FolderBrowserWindow(FolderBrowserViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            viewModel.CurrentWindow = this;
            // WPF throws if Owner is set to a window that has not been shown, so the parent is
            // checked as loaded first.
            if (viewModel.ParentWindow != null && viewModel.ParentWindow.IsLoaded)
                Owner = viewModel.ParentWindow;
            DataContext = viewModel;

            lstItems.MouseDoubleClick += (s, e) =>
            {
                var item = lstItems.SelectedItem as FolderBrowserItemModel;
                if (item != null)
                    Open(item.FullName);
            };
            btnUp.Click += (s, e) => OpenParent();
            btnOK.Click += (s, e) =>
            {
                var item = lstItems.SelectedItem as FolderBrowserItemModel;
                // With nothing selected in C:\Data the result is C:\Data; on the drive list with
                // nothing selected both values are null, so the dialog stays open.
                SelectedPath = item != null && item.FullName != null ? item.FullName : currentPath;
                if (SelectedPath != null)
                    DialogResult = true;
            };
            btnCancel.Click += (s, e) => DialogResult = false;
        }

        private void OpenParent()
        {
            if (currentPath == null)
                return;
            // Directory.GetParent returns null for a root such as C:\, so going up from a drive
            // root lists the drives.
            var parent = Directory.GetParent(currentPath);
            Open(parent == null ? null : parent.FullName);
        }

        /// <summary>
        /// Lists the folders inside path; a null path lists the drives.
        /// </summary>
        private void Open(string path)
        {
            var items = new ObservableCollection<FolderBrowserItemModel>();
            foreach (var info in ExplorerHelper.GetBrowserItems(path, false))
                items.Add(new FolderBrowserItemModel { FileName = info.Name, FullName = info.FullName, Type = FolderBrowserItemType.Directory });
            // These three updates come after the listing, so if GetBrowserItems throws, the
            // previous folder stays on screen unchanged.
            currentPath = path;
            txtPath.Text = path;
            viewModel.FileBrowserItemModels = items;
        }
    }
}
