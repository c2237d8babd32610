using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The links, each with its edit and delete buttons, and the button that adds one.
    /// </summary>
    public partial class LinkManageView : UserControl
    {
        public LinkManageView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is LinkManageViewModel))
                {
                    this.LoadDataContext<LinkManageViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        vm.InitDGListHeader(this.dgList);
                        SensorLang.LanguageChanged += (a, b) => vm.InitDGListHeader(this.dgList);
                        this.btnAdd.Click += (b, e) => vm.LinkAdd();
                    });
                }
            };
        }
    }
}
