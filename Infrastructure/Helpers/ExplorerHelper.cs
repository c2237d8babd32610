using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Infrastructure.Helpers
{
    public static class ExplorerHelper
    {
        /// <summary>
        /// The sub-directories and/or files of path, directories first; hidden and system entries only when
        /// showHidden is set. A folder that cannot be read gives an empty list.
        /// </summary>
        public static List<FileSystemInfo> GetDirectoryChildrenItems(string path, bool directories, bool files, bool showHidden)
        {
            var items = new List<FileSystemInfo>();
            try
            {
                var directory = new DirectoryInfo(path);
                if (directories)
                    items.AddRange(directory.GetDirectories());
                if (files)
                    items.AddRange(directory.GetFiles());
            }
            catch (IOException) { }
            catch (System.UnauthorizedAccessException) { }
            return items.Where(i => showHidden || (i.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0).ToList();
        }

        /// <summary>
        /// What a browser shows inside path: its visible sub-directories, then its files if asked;
        /// for a null path (the computer), the root folders of the ready drives.
        /// </summary>
        public static List<FileSystemInfo> GetBrowserItems(string path, bool files)
        {
            if (path == null)
                return DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => (FileSystemInfo)d.RootDirectory).ToList();
            return GetDirectoryChildrenItems(path, true, files, false);
        }
    }
}
