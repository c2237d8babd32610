/*
 * View model of the about window, titled from the language strings once, when built.
 */
namespace Shell.ViewModels
{
    public class AboutViewModel : ShellViewModelBase
    {
        public AboutViewModel()
        {
            WindowTitle = LangConfig.AboutUsButton.Name;
        }
    }
}
