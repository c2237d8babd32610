/*
 * Gives sensor view models shared access to the configuration and the current language texts,
 * keeping LangConfig in step with language changes until ReleaseEvents detaches the handler.
 */
using Infrastructure.ViewModels;
using Module.Sensor.Models;

namespace Module.Sensor.ViewModels
{
    public class SensorViewModelBase : ViewModelBase
    {
        public Configuration SensorConfig { get; set; }

        private SensorLang langConfig;

        public SensorLang LangConfig 
        {
            get
            {
                return langConfig;
            }
            set
            {
                langConfig = value;
                RaisePropertyChanged("LangConfig");
            }
        }

        /// <summary>
        /// Reassigns LangConfig on every language change so bindings through it pick up the new
        /// text.
        /// </summary>
        public SensorViewModelBase()
        {
            SensorConfig = Configuration.Instance;

            LangConfig = SensorLang.Instance;
            // The static event holds a reference to this instance, so it stays subscribed until
            // ReleaseEvents runs.
            SensorLang.LanguageChanged += OnSensorLanguageChanged;
        }

        private void OnSensorLanguageChanged(object sender, System.EventArgs e)
        {
            LangConfig = SensorLang.Instance;
        }

        /// <summary>
        /// Calls the base release first, then removes the language handler added in the
        /// constructor.
        /// </summary>
        protected override void ReleaseEvents()
        {
            base.ReleaseEvents();
            SensorLang.LanguageChanged -= OnSensorLanguageChanged;
        }
    }
}
