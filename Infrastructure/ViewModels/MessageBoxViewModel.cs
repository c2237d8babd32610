/*
 * State for a message box: the text, the kind of button set wanted, and a visibility for each of
 * the four buttons. The constructor collapses every button, and ChangeMsgBoxBtnVisible turns on
 * the buttons that match MsgBoxBtnType. Callers have to set MsgBoxBtnType first and then call that
 * method, because setting the type on its own raises nothing and shows no buttons.
 */
using Infrastructure.Models;
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.ViewModels
{
    public class MessageBoxViewModel : ViewModelBase
    {
        private string messageBoxText;
        public string MessageBoxText
        {
            get { return messageBoxText; }
            set { messageBoxText = value; RaisePropertyChanged("MessageBoxText"); }
        }

        /// <summary>
        /// A plain auto-property with no notification; it has an effect only when
        /// ChangeMsgBoxBtnVisible is called afterwards.
        /// </summary>
        public InfMessageBoxButton MsgBoxBtnType { get; set; }

        private Visibility oKButtonVisibility;
        public Visibility OKButtonVisibility
        {
            get { return oKButtonVisibility; }
            set { oKButtonVisibility = value; RaisePropertyChanged("OKButtonVisibility"); }
        }

        private Visibility cancelButtonVisibility;
        public Visibility CancelButtonVisibility
        {
            get { return cancelButtonVisibility; }
            set { cancelButtonVisibility = value; RaisePropertyChanged("CancelButtonVisibility"); }
        }

        private Visibility yesButtonVisibility;
        public Visibility YesButtonVisibility
        {
            get { return yesButtonVisibility; }
            set { yesButtonVisibility = value; RaisePropertyChanged("YesButtonVisibility"); }
        }

        private Visibility noButtonVisibility;
        public Visibility NoButtonVisibility
        {
            get { return noButtonVisibility; }
            set { noButtonVisibility = value; RaisePropertyChanged("NoButtonVisibility"); }
        }

        public MessageBoxViewModel()
        {
            // Starting with every button collapsed means the None type shows no buttons at all.
            MsgBoxBtnType = InfMessageBoxButton.None;
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;
            
            WindowTitle = InfLang.MsgBoxTitleLabel;
        }

        /// <summary>
        /// Only ever sets buttons to Visible and never collapses any, so calls add up. For example,
        /// OK followed by YesNO shows OK, Yes and No together.
        /// </summary>
        public void ChangeMsgBoxBtnVisible()
        {
            switch (MsgBoxBtnType)
            {
                case InfMessageBoxButton.None: break;
                case InfMessageBoxButton.OK: OKButtonVisibility = Visibility.Visible; break;
                case InfMessageBoxButton.OKCancel:
                    {
                        OKButtonVisibility = Visibility.Visible;
                        CancelButtonVisibility = Visibility.Visible;
                    } break;
                case InfMessageBoxButton.YesNO:
                    {
			            YesButtonVisibility = Visibility.Visible;
                        NoButtonVisibility = Visibility.Visible;    
                    } break;
                case InfMessageBoxButton.YesNoCancel:
                    {
			            YesButtonVisibility = Visibility.Visible;
                        NoButtonVisibility = Visibility.Visible;
                        CancelButtonVisibility = Visibility.Visible;
                    } break;
                // Any value that is not listed above falls back to showing only the OK button.
                default: 
                    {
                        OKButtonVisibility = Visibility.Visible;
                    } break;
            }
        }
    }
}
