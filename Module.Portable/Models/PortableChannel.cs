/*
 * Holds the bindable state of one channel button. Each setter stores the value, then raises
 * PropertyChanged so bound views repaint the text colour or the selection image.
 */
using System.Windows;
using Infrastructure.Models;

namespace Module.Portable.Models
{
    /// <summary>
    /// 便携仪通道按钮
    /// </summary>
    public class PortableChannel : ModelBase
    {
        private string txtBColor = "#FF555555";

        /// <summary>
        /// Collapsed by default, so a new button takes no space for its selection image.
        /// </summary>
        private Visibility selectedImgVisibility = Visibility.Collapsed;

        public int ChannelId { get; set; }

        /// <summary>
        /// 文字颜色，选中时为白色
        /// </summary>
        public string TxtBColor
        {
            get { return txtBColor; }
            set
            {
                txtBColor = value;
                // The string must equal the property name exactly, or bindings on TxtBColor are
                // not refreshed.
                RaisePropertyChanged("TxtBColor");
            }
        }

        public Visibility SelectedImgVisibility
        {
            get { return selectedImgVisibility; }
            set
            {
                selectedImgVisibility = value;
                RaisePropertyChanged("SelectedImgVisibility");
            }
        }
    }
}
