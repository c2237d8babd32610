/*
 * Gives the shell's view models the shared settings and the current language strings, and keeps
 * the strings current: the static LanguageChanged event reassigns LangConfig, whose change notice
 * refreshes bindings, until ReleaseEvents removes the handler. ShowTabView builds tab contents on
 * demand through the service locator.
 */
using System;
using System.Windows.Controls;
using CommonServiceLocator;
using Infrastructure.ViewModels;
using Shell.Models;

namespace Shell.ViewModels
{
    public class ShellViewModelBase : ViewModelBase
    {
        public Configuration ShellConfig { get; set; }

        private ShellLang langConfig;

        public ShellLang LangConfig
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

        public ShellViewModelBase()
        {
            // Null when the settings file failed to load, since Configuration.Instance then stays
            // null.
            ShellConfig = Configuration.Instance;

            LangConfig = ShellLang.Instance;
            // A static event keeps this instance reachable until ReleaseEvents removes the
            // handler.
            ShellLang.LanguageChanged += OnShellLanguageChanged;
        }

        private void OnShellLanguageChanged(object sender, EventArgs e)
        {
            LangConfig = ShellLang.Instance;
        }

        protected override void ReleaseEvents()
        {
            base.ReleaseEvents();
            ShellLang.LanguageChanged -= OnShellLanguageChanged;
        }

        /// <summary>
        /// Puts into the selected tab, the first time it is selected, the module view registered
        /// under the full name of the view type at the tab's index.
        /// </summary>
        protected void ShowTabView(TabControl tabCtrl, params Type[] viewTypes)
        {
            var tab = tabCtrl.SelectedItem as TabItem;
            // A tab that already has content keeps it, so a later selection shows the same view
            // with its state.
            if (tab != null && tab.Content == null)
            {
                // Example: in MonitorViewModel, selecting tab 1 resolves the name
                // "Module.Sensor.Views.MapView", which the container must hold as a named
                // registration of object.
                tab.Content = ServiceLocator.Current.GetInstance<object>(viewTypes[tabCtrl.SelectedIndex].FullName);
            }
        }
    }
}
