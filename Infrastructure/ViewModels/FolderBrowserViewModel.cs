/*
 * Builds the starting list for a folder picker. The constructor creates FileBrowserItemModels and
 * starts a background worker that adds a Desktop entry, a Computer entry with no path, then the
 * desktop's subfolders. Items go in through CollectionHelper.InvokeAdd from the worker thread, so
 * the list fills in after construction. Unlike the file picker, no files are listed.
 */
using Infrastructure.Helpers;
using Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.ViewModels
{
    public class FolderBrowserViewModel : ViewModelBase
    {
        /// <summary>
        /// Has no completion handler, so a failure while loading stops the list where it is without
        /// anything being reported.
        /// </summary>
        private BackgroundWorker LoadInitItemsBgWorker;
        private ObservableCollection<FolderBrowserItemModel> fileBrowserItemModels;
        public string FileName { get; set; }
        public ObservableCollection<FolderBrowserItemModel> FileBrowserItemModels
        {
            get { return fileBrowserItemModels; }
            set { fileBrowserItemModels = value; RaisePropertyChanged("FileBrowserItemModels"); }
        }

        private string filter;
        public string Filter
        {
            get { return filter; }
            set { filter = value; RaisePropertyChanged("Filter"); }
        }

        public FolderBrowserViewModel()
        {
            // Created before RunWorkerAsync because the worker adds into it right away.
            FileBrowserItemModels = new ObservableCollection<FolderBrowserItemModel>();
            LoadInitItemsBgWorker = new BackgroundWorker();
            LoadInitItemsBgWorker.DoWork += new DoWorkEventHandler(LoadInitItemsBgWorker_DoWork);
            LoadInitItemsBgWorker.RunWorkerAsync();
            // Set after the worker has started, so loading and the title assignment may overlap.
            WindowTitle = InfLang.ExportButton.Name;
        }

        void LoadInitItemsBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FolderBrowserItemModel desktopItem = new FolderBrowserItemModel();
            desktopItem.FileName = Infrastructure.Models.InfLang.Instance.DesktopNameLabel;
            desktopItem.FullName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            desktopItem.Type = FolderBrowserItemType.Desktop;
            CollectionHelper.InvokeAdd(FileBrowserItemModels, desktopItem); 

            FolderBrowserItemModel computerItem = new FolderBrowserItemModel();
            computerItem.FileName = Infrastructure.Models.InfLang.Instance.ComputerNameLabel;
            // A null FullName marks the Computer root; callers tell it apart by Type, not by its
            // path.
            computerItem.FullName = null;
            computerItem.Type = FolderBrowserItemType.Computer;
            CollectionHelper.InvokeAdd(FileBrowserItemModels, computerItem); 

            List<FileSystemInfo> subInfos = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), true, false, false);
            foreach (FileSystemInfo infoItem in subInfos)
            {
                FolderBrowserItemModel infoModel = new FolderBrowserItemModel();
                infoModel.FileName = infoItem.Name;
                infoModel.FullName = infoItem.FullName;
                infoModel.Type = FolderBrowserItemType.Directory;
                CollectionHelper.InvokeAdd(FileBrowserItemModels, infoModel);
            }
        }
    }
}
