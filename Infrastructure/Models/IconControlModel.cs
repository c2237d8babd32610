namespace Infrastructure.Models
{
    /// <summary>
    /// Text and icon of a control that shows both, read from the language files.
    /// </summary>
    public class IconControlModel : ModelBase
    {
        public string Name { get; set; }

        public string IconName { get; set; }
    }
}
