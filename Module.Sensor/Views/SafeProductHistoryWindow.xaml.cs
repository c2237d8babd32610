/*
 * Shows a modal history dialog over a given parent window, binding its view model once the window
 * has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Module.Sensor.ViewModels;
using DbAccess;
using Infrastructure;
using Microsoft.Practices.Prism.Regions;
using Infrastructure.Base;

namespace Module.Sensor.Views
{
    public partial class SafeProductHistoryWindow : WindowBase
    {
        public SafeProductHistoryWindow()
        {
            InitializeComponent();
        }

        public void ShowWindow(Window parentWindow)
        {
            // The parent is set before ShowDialog, so it is already in place while the dialog is
            // open.
            this.ParentWindow = parentWindow;
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SafeProductHistoryViewModel>(vm =>
                {
                    vm.CurrentWindow = this;
                    this.btnClose.Click += (b, e) =>
                        {
                            this.Close();
                        };
                    this.btnExport.Click += (b, e) => vm.OpenExportHistoryWindow();
                    // The view model builds the column headers on the actual grid control of this
                    // window.
                    vm.InitDGListHeader(this.dgList);
                });
            };

            this.ShowDialog();
        }
    }
}
