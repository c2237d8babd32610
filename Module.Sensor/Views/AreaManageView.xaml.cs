using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The areas, each with its picture, edit and delete buttons, and the button that adds one.
    /// </summary>
    public partial class AreaManageView : UserControl
    {
        public AreaManageView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is AreaManageViewModel))
                {
                    this.LoadDataContext<AreaManageViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        this.btnAdd.Click += (b, e) => vm.AreaAdd();
                    });
                }
            };
        }
    }
}
