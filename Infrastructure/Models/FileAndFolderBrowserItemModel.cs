namespace Infrastructure.Models
{
    public enum FileAndFolderBrowserItemType
    {
        Desktop,
        Computer,
        Directory,
        File
    }

    /// <summary>
    /// One entry of the file selector: its shown name, its full path and what it is.
    /// </summary>
    public class FileAndFolderBrowserItemModel
    {
        public string FileName { get; set; }

        public string FullName { get; set; }

        public FileAndFolderBrowserItemType Type { get; set; }
    }
}
