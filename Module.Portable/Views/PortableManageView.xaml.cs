using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Portable.ViewModels;

namespace Module.Portable.Views
{
    public partial class PortableManageView : UserControl
    {
        public PortableManageView()
        {
            InitializeComponent();
            this.Loaded += (param0, param1) =>
            {
                // Creates the view model only on the first load. Later loads keep it.
                if (!(DataContext is PortableManageViewModel))
                {
                    this.LoadDataContext<PortableManageViewModel>(vm =>
                    {
                        btnPortableRead.Click += (v, @as) => vm.PortableRead();
                        btnPortableSave.Click += (v, @as) => vm.PortableSave();
                        btnChannelRead.Click += (v, @as) => vm.ChannelRead();
                        btnChannelUserSave.Click += (v, @as) => vm.ChannelUserSave();
                        btnChannelAdminSave.Click += (v, @as) => vm.ChannelAdminSave();
                    });
                }
            };
        }

    }
}
