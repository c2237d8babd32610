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
                // Raised even for the same instance, so bindings re-read the texts after a
                // language change.
                this.RaisePropertyChanged("LangConfig");
            }
        }

        public PortableViewModelBase()
        {
            PortableConfig = Configuration.Instance;
            LangConfig = PortableLang.Instance;

            // The handler holds this instance, so the static event keeps it reachable.
            PortableLang.LanguageChanged += (_, __) => LangConfig = PortableLang.Instance;
        }
    }
}
