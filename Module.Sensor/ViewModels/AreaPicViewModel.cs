/*
 * Holds the window title and image address for the area picture window; ImageUrl raises change
 * notification so the bound image updates whenever it is set.
 */
using Module.Sensor.Models;
using Microsoft.Practices.Prism.Commands;

namespace Module.Sensor.ViewModels
{
    public class AreaPicViewModel :SensorViewModelBase
    {
        public string ImageUrl
        { 
            get { return imageUrl; }
            set
            {
                imageUrl = value;
                RaisePropertyChanged("ImageUrl");
            }
        }
        private string imageUrl;

        public AreaPicViewModel()
        {
            this.WindowTitle = LangConfig.ImgViewButton.Name;
        }
    }
}
