/*
 * Connects the portable management screen's read and save buttons to a PortableManageViewModel,
 * which is created once when the view first loads.
 */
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
            this.Loaded += (sender, args) =>
            {
                // Creates the view model only on the first load. Later loads keep it.
                if (!(DataContext is PortableManageViewModel))
                {
                    this.LoadDataContext<PortableManageViewModel>(vm =>
                    {
                        // Handlers are attached inside the callback, so each button gets them only
                        // once, along with the view model.
                        btnPortableRead.Click += (s, e) => vm.PortableRead();
                        btnPortableSave.Click += (s, e) => vm.PortableSave();
                        btnChannelRead.Click += (s, e) => vm.ChannelRead();
                        btnChannelUserSave.Click += (s, e) => vm.ChannelUserSave();
                        // Admin save needs an earlier channel read, because it parses the channel
                        // state saved from that read's BGK reply.
                        btnChannelAdminSave.Click += (s, e) => vm.ChannelAdminSave();
                    });
                }
            };
        }

    }
}
