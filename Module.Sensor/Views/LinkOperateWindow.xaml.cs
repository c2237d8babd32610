/*
 * Shows a modal dialog for creating or editing a link, setting up its view model only once the
 * window has loaded. Both entry points register a Loaded handler before calling ShowDialog, which
 * blocks until the dialog closes. The Save button closes the window with a message only when
 * SaveLinkInfo returns true.
 */
using Module.Sensor.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Infrastructure.Base;
using Gather;
using Module.Sensor.Models;

namespace Module.Sensor.Views
{
    public partial class LinkOperateWindow : WindowBase
    {
        public LinkOperateWindow()
        {
            InitializeComponent();
        }

        public void ShowAddWindow()
        {
            // The handler must be attached before ShowDialog, because Loaded fires during that
            // blocking call and a later subscription would never run.
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<LinkOperateViewModel>(vm =>
                {
                    vm.CurrentWindow = this;
                    vm.WindowTitle = "新建链路";
                    vm.OperateName = vm.InfLang.NewButton.Name;

                    // The buttons are wired inside the callback so that they act on the view model
                    // that was just loaded, not one created earlier.
                    this.btnReset.Click += (b, e) => vm.ResetLinkInfo();
                    this.btnSave.Click += (b, e) =>
                    {
                        // A false result leaves the dialog open so the user can correct the input
                        // and save again.
                        if (vm.SaveLinkInfo())
                        {
                            this.WindowClose("添加链路信息成功！");
                        }
                    };
                });
            };
            this.ShowDialog();
        }

        public void ShowEditWindow(Module.Sensor.Models.Link Link)
        {
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<LinkOperateViewModel>(vm =>
                {
                    vm.CurrentWindow = this;
                    // The passed link and the view model's CurrentLink are linked here, before the
                    // baud rate lookup below reads Link.Baudrate.
                    Link.SetProperties(vm.CurrentLink);
                    // The baud rate list shows the link's own rate, so saving does not reset it.
                    vm.Baudrate = vm.AvailableBaudrates.FirstOrDefault(v => v.Value == Link.Baudrate) ?? vm.Baudrate;
                    vm.IsEditing = true;
                    vm.WindowTitle = "修改链路";
                    vm.OperateName = vm.InfLang.SaveLabel;

                    this.btnReset.Click += (b, e) => vm.ResetLinkInfo();
                    this.btnSave.Click += (b, e) =>
                    {
                        if (vm.SaveLinkInfo())
                        {
                            this.WindowClose("修改链路信息成功！");
                        }
                    };
                });
            };
            this.ShowDialog();
        }
    }
}
