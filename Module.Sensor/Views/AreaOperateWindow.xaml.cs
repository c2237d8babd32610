using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class AreaOperateWindow : WindowBase
    {
        public AreaOperateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the window modally for a new area.
        /// </summary>
        public void ShowAddWindow()
        {
            this.ShowOperateWindow(null, "新建区域", "添加区域信息成功！");
        }

        /// <summary>
        /// Shows the window modally over a copy of the area; saving writes the copy back.
        /// </summary>
        public void ShowEditWindow(Area area)
        {
            this.ShowOperateWindow(area, "修改区域", "修改区域信息成功！");
        }

        /// <summary>
        /// Only a successful save closes the window with the message.
        /// </summary>
        private void ShowOperateWindow(Area area, string title, string message)
        {
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<AreaOperateViewModel>(vm =>
                {
                    vm.WindowTitle = title;
                    vm.OperateName = area == null ? vm.InfLang.NewButton.Name : vm.InfLang.SaveLabel;
                    if (area != null)
                    {
                        area.SetProperties(vm.CurrentArea);
                        vm.IsEditing = true;
                    }

                    this.btnUpload.Click += (b, e) => vm.OpenFileSelectWindow(vm.LangConfig.ImgUploadButton.Name);
                    this.btnReset.Click += (b, e) => vm.ResetAreaInfo();
                    this.btnSave.Click += (b, e) =>
                    {
                        if (vm.SaveAreaInfo())
                        {
                            this.WindowClose(message);
                        }
                    };
                });
            };
            this.ShowDialog();
        }
    }
}
