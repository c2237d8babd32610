/*
 * Modal window that shows one area picture by passing its URL to the view model.
 */
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class AreaPicWindow : WindowBase
    {
        public AreaPicWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the area picture at imgUrl modally.
        /// </summary>
        public void ShowPic(string imgUrl)
        {
            // Attached before ShowDialog blocks, so the handler runs once the shown window loads.
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<AreaPicViewModel>(vm => vm.ImageUrl = imgUrl);
            };
            this.ShowDialog();
        }
    }
}
