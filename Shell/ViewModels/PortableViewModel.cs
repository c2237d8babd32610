/*
 * Fills three tabs, each on first selection, with MessageUploadView, MessageQueryView and
 * PortableManageView, by tab index.
 */
using System.Windows.Controls;
using Module.Portable.Views;

namespace Shell.ViewModels
{
    public class PortableViewModel : ShellViewModelBase
    {
        public void TabSelectionChanged(TabControl tabCtrl)
        {
            ShowTabView(tabCtrl, typeof(MessageUploadView), typeof(MessageQueryView), typeof(PortableManageView));
        }
    }
}
