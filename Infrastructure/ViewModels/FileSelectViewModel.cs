/*
 * Builds the starting list for a file picker. The constructor creates FileBrowserItemModels and
 * starts a background worker. The worker adds a Desktop entry, a Computer entry, then the
 * desktop's subfolders and files, each passed through CollectionHelper.InvokeAdd from the worker
 * thread. The list therefore fills in after the constructor has returned, and a bound view may
 * first see only part of it.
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
    public class FileSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// Created and started once in the constructor. It has no completion or progress handlers,
        /// so an exception thrown while loading ends the load quietly and leaves whatever items
        /// were already added.
        /// </summary>
        private BackgroundWorker LoadInitItemsBgWorker;
        private ObservableCollection<FileAndFolderBrowserItemModel> fileBrowserItemModels;
        public string FileName { get; set; }
        public ObservableCollection<FileAndFolderBrowserItemModel> FileBrowserItemModels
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

        public FileSelectViewModel()
        {
            // Must be assigned before RunWorkerAsync, because DoWork adds straight into this
            // collection.
            FileBrowserItemModels = new ObservableCollection<FileAndFolderBrowserItemModel>();
            LoadInitItemsBgWorker = new BackgroundWorker();
            LoadInitItemsBgWorker.DoWork += new DoWorkEventHandler(LoadInitItemsBgWorker_DoWork);
            LoadInitItemsBgWorker.RunWorkerAsync();
        }

        void LoadInitItemsBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileAndFolderBrowserItemModel desktopItem = new FileAndFolderBrowserItemModel();
            desktopItem.FileName = InfLang.DesktopNameLabel;
            desktopItem.FullName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            desktopItem.Type = FileAndFolderBrowserItemType.Desktop;
            // Each add goes through the property getter, so if FileBrowserItemModels is replaced
            // while the worker runs, the remaining items go into the new collection.
            CollectionHelper.InvokeAdd(FileBrowserItemModels, desktopItem); 

            FileAndFolderBrowserItemModel computerItem = new FileAndFolderBrowserItemModel();
            computerItem.FileName = InfLang.ComputerNameLabel;
            // The Computer entry has no path, so code that uses FullName has to check Type before
            // treating it as a directory.
            computerItem.FullName = null;
            computerItem.Type = FileAndFolderBrowserItemType.Computer;
            CollectionHelper.InvokeAdd(FileBrowserItemModels, computerItem); 

            // Items from this call are tagged Directory, and items from the later (false, true,
            // false) call are tagged File. The type comes from which call returned the item, not
            // from inspecting the FileSystemInfo.
            List<FileSystemInfo> subInfos = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), true, false, false);          
            foreach (FileSystemInfo infoItem in subInfos)
            {
                FileAndFolderBrowserItemModel infoModel = new FileAndFolderBrowserItemModel();
                infoModel.FileName = infoItem.Name;
                infoModel.FullName = infoItem.FullName;
                infoModel.Type = FileAndFolderBrowserItemType.Directory;
                CollectionHelper.InvokeAdd(FileBrowserItemModels, infoModel);
            }

            {
                // Runs only after all folder entries have been added, so in the list files always
                // come after folders.
                List<FileSystemInfo> fileInfos = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), false, true, false);         
                foreach (FileSystemInfo infoItem in fileInfos)
                {
                    FileAndFolderBrowserItemModel infoModel = new FileAndFolderBrowserItemModel();
                    infoModel.FileName = infoItem.Name;
                    infoModel.FullName = infoItem.FullName;
                    infoModel.Type = FileAndFolderBrowserItemType.File;
                    CollectionHelper.InvokeAdd(FileBrowserItemModels, infoModel);
                }
            }
        }
    }
}
