/*
 * Base class for WPF view models that exposes shared, bindable state: configuration values, the
 * language object, a usability flag, the window title and icon, and a label counting days since
 * first run. The constructor copies values from the Configuration, InfLang and InfMediator
 * singletons, subscribes to their change events and computes the day label once. Setters raise
 * PropertyChanged through RaisePropertyChanged so bound views refresh. Assigning CurrentWindow
 * links the window's Closed event to ReleaseEvents.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using Infrastructure.Models;
using Infrastructure.Views;

namespace Infrastructure.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        private string safeDayCountLabel;

        public string SafeDayCountLabel
        {
            get { return safeDayCountLabel; }
            set { safeDayCountLabel = value; RaisePropertyChanged("SafeDayCountLabel"); }
        }

        public Action Close { get; set; }

        public string LogoIconUri { get; set; }

        public string VersionNumber { get; set; }

        public Configuration InfConfig { get; set; }

        private InfLang infLang;

        public InfLang InfLang
        {
            get { return infLang; }
            set
            {
                infLang = value;
                RaisePropertyChanged("InfLang");
            }
        }

        private bool canUseable;

        public bool CanUseable
        {
            get { return canUseable; }
            set
            {
                canUseable = value;
                this.RaisePropertyChanged("CanUseable");
            }
        }

        public ViewModelBase()
        {
            this.WindowIconUri = Configuration.Instance.WindowIconUri;
            InfConfig = Configuration.Instance;

            InfLang = InfLang.Instance;
            InfLang.LanguageChanged += OnLanguageChanged;

            // The current value is read first so the view is correct at once; later changes arrive
            // through OnCanUseableChanged.
            CanUseable = InfMediator.Instance.CanUseable;
            // The handlers capture this instance, so the static events keep it reachable until
            // its window closes.
            InfMediator.CanUseableChanged += OnCanUseableChanged;

            this.LogoIconUri = Configuration.Instance.LogoIconUri;
            this.VersionNumber = Configuration.Instance.VersionNumber;
            // The label is computed only here, so a window left open past midnight keeps the old
            // count.
            CalculateSafeDay();
        }

        private string windowTitle;
        public string WindowTitle
        {
            get
            {
                return windowTitle;
            }
            set
            {
                windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }

        private string windowIconUri;
        public string WindowIconUri
        {
            get
            {
                return windowIconUri;
            }
            set
            {
                windowIconUri = value;
                RaisePropertyChanged("WindowIconUri");
            }
        }

        public Window ParentWindow { get; set; }

        private Window currentWindow;

        /// <summary>
        /// Closing the window ends the view model's subscriptions to the static events.
        /// </summary>
        public Window CurrentWindow
        {
            get { return currentWindow; }
            set
            {
                currentWindow = value;
                // Each assignment of a non-null window adds one more Closed handler; setting null
                // leaves earlier handlers attached.
                if (value != null)
                    value.Closed += (s, e) => ReleaseEvents();
            }
        }

        /// <summary>
        /// Removes this view model's handlers from the static events; a derived base that adds
        /// its own removes them here too.
        /// </summary>
        protected virtual void ReleaseEvents()
        {
            InfLang.LanguageChanged -= OnLanguageChanged;
            InfMediator.CanUseableChanged -= OnCanUseableChanged;
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // The setter raises PropertyChanged even when Instance returns the same object, which
            // makes bindings re-read the language strings.
            InfLang = InfLang.Instance;
        }

        private void OnCanUseableChanged(object sender, EventArgs e)
        {
            CanUseable = InfMediator.Instance.CanUseable;
        }

        private void CalculateSafeDay()
        {
            // Subtracts FirstRunTime from today's midnight and keeps only whole days. If
            // FirstRunTime was 10 days ago at 18:00, the span is 9 days 6 hours and Days is 9. A
            // FirstRunTime later than today gives a negative count.
            var span = new TimeSpan(DateTime.Now.Date.Ticks - InfMediator.Instance.FirstRunTime.Ticks);
            SafeDayCountLabel = string.Format("保护安全生产 {0} 天", span.Days);
        }

        public void ShowPrompt(string msg)
        {
            // ShowDialog blocks until the prompt window closes.
            new PromptWindow(new PromptViewModel() { PromptMsg = msg }).ShowDialog();
        }


        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            // When nothing is subscribed, the event is null and no notification is sent.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
