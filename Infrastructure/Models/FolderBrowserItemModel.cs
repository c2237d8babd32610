namespace Infrastructure.Models
{
    public enum FolderBrowserItemType
    {
        Desktop,
        Computer,
        Directory
    }

    /// <summary>
    /// One entry of the folder browser: its shown name, its full path and what it is.
    /// </summary>
    public class FolderBrowserItemModel
    {
        public string FileName { get; set; }

        public string FullName { get; set; }

        public FolderBrowserItemType Type { get; set; }
    }
}
