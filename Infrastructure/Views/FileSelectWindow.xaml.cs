/*
 * A modal dialog that walks drives and folders and returns one chosen file. Open(string) lists a
 * folder, or the ready drives for a null path, and records it as currentPath. Open(item) either
 * accepts a file, setting SelectedItem and closing with DialogResult true, or descends into the
 * folder. OK and double-click share that route, and Up moves to the parent of currentPath.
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
    /// Picks one file: double-click opens a folder or takes a file, ".." goes up.
    /// </summary>
    public partial class FileSelectWindow : Window
    {
        private readonly FileSelectViewModel viewModel = new FileSelectViewModel();
        /// <summary>
        /// Null stands for the computer level, where the drives are listed.
        /// </summary>
        private string currentPath;

        public FileAndFolderBrowserItemModel SelectedItem { get; private set; }

        public FileSelectWindow()
        {
            InitializeComponent();
            viewModel.CurrentWindow = this;
            DataContext = viewModel;

            lstItems.MouseDoubleClick += (s, e) => Open(lstItems.SelectedItem as FileAndFolderBrowserItemModel);
            btnUp.Click += (s, e) => OpenParent();
            // With a folder selected, OK opens it rather than closing the dialog.
            btnOK.Click += (s, e) => Open(lstItems.SelectedItem as FileAndFolderBrowserItemModel);
            btnCancel.Click += (s, e) => DialogResult = false;
        }

        /// <summary>
        /// Shows the window modally over owner; DialogResult is true when a file was taken.
        /// </summary>
        public void ShowWindow(string title, Window owner)
        {
            Title = title;
            if (owner != null && owner.IsLoaded)
                Owner = owner;
            ShowDialog();
        }

        private void OpenParent()
        {
            if (currentPath == null)
                return;
            var parent = Directory.GetParent(currentPath);
            // At a drive root such as C:\ there is no parent, so Up goes to the drive list.
            Open(parent == null ? null : parent.FullName);
        }

        /// <summary>
        /// Takes a file, or opens a folder (the computer: its drives).
        /// </summary>
        private void Open(FileAndFolderBrowserItemModel item)
        {
            if (item == null)
                return;
            if (item.Type == FileAndFolderBrowserItemType.File)
            {
                SelectedItem = item;
                DialogResult = true;
                return;
            }
            Open(item.FullName);
        }

        private void Open(string path)
        {
            var items = new ObservableCollection<FileAndFolderBrowserItemModel>();
            // A folder that cannot be read shows no entries. Drive roots come back as
            // DirectoryInfo, so they are typed Directory.
            foreach (var info in ExplorerHelper.GetBrowserItems(path, true))
                items.Add(new FileAndFolderBrowserItemModel { FileName = info.Name, FullName = info.FullName, Type = info is DirectoryInfo ? FileAndFolderBrowserItemType.Directory : FileAndFolderBrowserItemType.File });
            currentPath = path;
            txtPath.Text = path;
            viewModel.FileBrowserItemModels = items;
        }
    }
}
