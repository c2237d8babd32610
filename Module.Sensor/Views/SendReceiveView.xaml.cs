using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The send/receive self-test of each link, with the diagnosis view beside it.
    /// </summary>
    public partial class SendReceiveView : UserControl
    {
        public SendReceiveView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                if (!(DataContext is SendReceiveViewModel))
                {
                    this.LoadDataContext<SendReceiveViewModel>(vm =>
                    {
                        vm.CurrentWindow = Window.GetWindow(this);
                        this.btnDiag.Click += (b, e) => vm.CurrentLinkDiag();
                        this.btnReDiag.Click += (b, e) => vm.ReLinkDiag();
                        this.btnReturn.Click += (b, e) => vm.ReturnLink();
                    });
                }
            };
        }
    }
}
