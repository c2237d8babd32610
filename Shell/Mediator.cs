using System.Collections.ObjectModel;
using System.Linq;
using Shell.Models;

namespace Shell
{
    /// <summary>
    /// State of the shell shared by its view models: the navigation icons and the current one.
    /// </summary>
    public class Mediator
    {
        static Mediator()
        {
            Instance = new Mediator();
        }

        /// <summary>
        /// The icons come from the language file; a language change renames them in place, so the
        /// highlight and the bound buttons stay.
        /// </summary>
        private Mediator()
        {
            NavIcons = new ObservableCollection<NavigationIconMapper>(ShellLang.Instance.NavigationIcons);
            ShellLang.LanguageChanged += (s, e) =>
            {
                foreach (var icon in NavIcons)
                {
                    icon.Name = ShellLang.Instance.NavigationIcons.First(v => v.Parameter == icon.Parameter).Name;
                }
            };
        }

        public static Mediator Instance { get; private set; }

        public ObservableCollection<NavigationIconMapper> NavIcons { get; private set; }

        public NavigationIconMapper CurrentIconMapper { get; set; }
    }
}
