/*
 * A base view model for the camera screens that exposes the shared Configuration and CameraLang
 * singletons and keeps LangConfig current when the language changes.
 */
using Infrastructure;
using Infrastructure.Event;
using Microsoft.Practices.Prism.Events;
using Module.Camera.Brands;
using Module.Camera.Models;
using Module.Camera.Views;

namespace Module.Camera.ViewModels
{
    public class CameraViewModelBase : Infrastructure.ViewModels.ViewModelBase
    {
        public Models.Configuration CameraConfig { get; set; }

        private Models.CameraLang langConfig;
        public Models.CameraLang LangConfig
        {
            get { return langConfig; }
            set
            {
                langConfig = value;
                RaisePropertyChanged("LangConfig");
            }
        }

        public CameraViewModelBase()
        {
            CameraConfig = Models.Configuration.Instance;
            LangConfig = Models.CameraLang.Instance;
            // The static event keeps a reference to this instance until ReleaseEvents detaches the
            // handler.
            Models.CameraLang.LanguageChanged += OnCameraLanguageChanged;
        }

        private void OnCameraLanguageChanged(object sender, System.EventArgs e)
        {
            // Assigning again raises LangConfig's change notification, so bindings read the
            // current instance.
            LangConfig = Models.CameraLang.Instance;
        }

        protected override void ReleaseEvents()
        {
            // Base cleanup runs first; the language handler is detached afterwards.
            base.ReleaseEvents();
            Models.CameraLang.LanguageChanged -= OnCameraLanguageChanged;
        }
    }
}
