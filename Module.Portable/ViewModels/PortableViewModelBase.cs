/*
 * Base view model that exposes the shared Configuration and PortableLang singletons. It swaps in
 * PortableLang.Instance whenever the static LanguageChanged event fires, and ReleaseEvents removes
 * that subscription.
 */
using Infrastructure.ViewModels;
using Module.Portable.Models;


namespace Module.Portable.ViewModels
{
    public class PortableViewModelBase : ViewModelBase
    {
        private PortableLang langConfig;

        public Configuration PortableConfig { get; set; }

        public PortableLang LangConfig
        {
            get { return langConfig; }
            set 
            {
                langConfig = value;
                // The notification makes bindings to LangConfig read it again after a language
                // change.
                this.RaisePropertyChanged("LangConfig");
            }
        }

        public PortableViewModelBase()
        {
            PortableConfig = Configuration.Instance;
            LangConfig = PortableLang.Instance;

            // The handler holds this instance, so the static event keeps it reachable until its
            // window closes.
            PortableLang.LanguageChanged += OnPortableLanguageChanged;
        }

        private void OnPortableLanguageChanged(object sender, System.EventArgs e)
        {
            LangConfig = PortableLang.Instance;
        }

        protected override void ReleaseEvents()
        {
            base.ReleaseEvents();
            PortableLang.LanguageChanged -= OnPortableLanguageChanged;
        }
    }
}
