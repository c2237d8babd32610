using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Portable.Models;
using Module.Portable.ViewModels;

namespace Module.Portable.Views
{
    /// <summary>
    /// MessageUploadView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageUploadView : UserControl
    {
        public MessageUploadView()
        {
            InitializeComponent();
            this.Loaded += (param0, param1) =>
                               {
                                   // Loaded can fire each time the view is shown. The type check
                                   // keeps an existing view model and avoids adding more language
                                   // handlers.
                                   if (!(DataContext is MessageUploadViewModel))
                                   {
                                       this.LoadDataContext<MessageUploadViewModel>(vm =>
                                       {
                                           vm.InitDGListHeader(dgList);
                                           btnUpload.Click += (v, @as) => vm.PortableUprecord();
                                           btnSave.Click += (v, @as) => vm.PortableSave();
                                           btnExport.Click += (v, @as) => vm.PortableExport();
                                           btnDelete.Click += (v, @as) => vm.DeleteMessage();
                                           // Headers are re-applied after a language switch
                                           // because column headers are set in code, not bound.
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
