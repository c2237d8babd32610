/*
 * On first load, creates a MessageQueryViewModel through LoadDataContext and wires it to the view:
 * grid headers are set, the export and delete buttons call the matching view model methods, and
 * the headers are set again each time PortableLang raises LanguageChanged. The type check on
 * DataContext means the wiring is skipped on later Loaded events once the DataContext already
 * holds that view model, so the buttons don't gain duplicate handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Portable.Models;
using Module.Portable.ViewModels;

namespace Module.Portable.Views
{
    /// <summary>
    /// MessageQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageQueryView : UserControl
    {
        public MessageQueryView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
                               {
                                   if (!(DataContext is MessageQueryViewModel))
                                   {
                                       this.LoadDataContext<MessageQueryViewModel>(vm =>
                                       {
                                           vm.InitDGListHeader(dgList);
                                           btnExport.Click += (s, e) => vm.ExportMessage();
                                           btnDelete.Click += (s, e) => vm.DeleteMessage();
                                           // Re-labels the grid columns in the newly chosen
                                           // language on each change.
                                           PortableLang.LanguageChanged += (a, b) =>
                                           {
                                               vm.InitDGListHeader(dgList);
                                           };
                                       });
                                   }
                               };
        }
    }
}
