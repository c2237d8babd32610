/*
 * Holds one navigation entry (a name, an icon URI, a parameter and a visibility string) that
 * XmlSerializer reads and writes as attributes. Each string setter stores its value and then
 * raises PropertyChanged with the property's name, so views bound to an instance refresh when it
 * changes.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Shell.Models
{
    public class NavigationIconMapper : INotifyPropertyChanged
    {

        private string name;
        [XmlAttribute]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                RaisePropertyChanged("Name");
            }
        }
        private string iconUri;

        [XmlAttribute]
        public string IconUri
        {
            get
            {
                return iconUri;
            }
            set
            {
                iconUri = value;
                RaisePropertyChanged("IconUri");
            }
        }
        private string parameter;
        [XmlAttribute]
        public string Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
                RaisePropertyChanged("Parameter");
            }
        }
        /// <summary>
        /// Kept as a string, so whatever text the XML attribute holds is stored as is.
        /// </summary>
        private string rectVisibility;
        [XmlAttribute]
        public string RectVisibility
        {
            get
            {
                return rectVisibility;
            }
            set
            {
                rectVisibility = value;
                RaisePropertyChanged("RectVisibility");
            }
        }
        /// <summary>
        /// Unlike the string properties, Number raises no change notification.
        /// </summary>
        [XmlAttribute]
        public virtual int Number
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // Without this check, setting a property on an instance with no subscribers would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
