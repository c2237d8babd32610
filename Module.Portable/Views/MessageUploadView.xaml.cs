/*
 * On first load, creates a MessageUploadViewModel through LoadDataContext and wires it to the
 * view: grid headers are set, and the upload, save, export and delete buttons call
 * PortableUprecord, PortableSave, PortableExport and DeleteMessage. Headers are set again whenever
 * PortableLang raises LanguageChanged. Loaded can fire more than once; the type check skips the
 * wiring when DataContext already holds a MessageUploadViewModel, keeping each button to a single
 * handler.
 */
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
            this.Loaded += (sender, args) =>
                               {
                                   if (!(DataContext is MessageUploadViewModel))
                                   {
                                       this.LoadDataContext<MessageUploadViewModel>(vm =>
                                       {
                                           vm.InitDGListHeader(dgList);
                                           btnUpload.Click += (s, e) => vm.PortableUprecord();
                                           btnSave.Click += (s, e) => vm.PortableSave();
                                           btnExport.Click += (s, e) => vm.PortableExport();
                                           btnDelete.Click += (s, e) => vm.DeleteMessage();
                                           // Keeps the column headers in the current language
                                           // after each language change.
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
