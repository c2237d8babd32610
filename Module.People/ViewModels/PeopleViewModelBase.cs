/*
 * Base for the People view models. It exposes the module configuration and the current language
 * texts, and replaces LangConfig whenever PeopleLang.LanguageChanged fires so that XAML bindings
 * reread every text.
 */
using System;
using Infrastructure;
using Infrastructure.ViewModels;
using System.Windows;
using Infrastructure.Views;
using Module.People.Models;

namespace Module.People.ViewModels
{
    public class PeopleViewModelBase : ViewModelBase
    {
        private PeopleLang langConfig;
        /// <summary>
        /// 文本配置(绑定XAML文本)
        /// </summary>
        public PeopleLang LangConfig
        {
            get { return langConfig; }
            set
            {
                langConfig = value;
                this.RaisePropertyChanged("LangConfig");
            }
        }

        /// <summary>
        /// 配置实例
        /// </summary>        
        public Configuration PeopleConfig { get; set; }

        public PeopleViewModelBase()
        {
            //载入插件配置
            PeopleConfig = Configuration.Instance;
            // Set in the base constructor so derived constructors can already read LangConfig
            // texts, as UnLockViewModel does for its title.
            LangConfig = PeopleLang.Instance;

            PeopleLang.LanguageChanged += OnPeopleLanguageChanged;
        }

        private void OnPeopleLanguageChanged(object sender, EventArgs e)
        {
            LangConfig = PeopleLang.Instance;
        }

        protected override void ReleaseEvents()
        {
            base.ReleaseEvents();
            // Unsubscribing from the static event stops it from keeping this view model reachable
            // and calling it after release.
            PeopleLang.LanguageChanged -= OnPeopleLanguageChanged;
        }
    }//class
}//ns
