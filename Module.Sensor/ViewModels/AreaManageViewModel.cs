/*
 * Backs the area management list: it loads areas in the background, opens the add, edit and
 * picture windows, and deletes areas after confirmation. Areas is a separate collection filled
 * from the mediator's AreaManageAreas, so every change has to be applied both here and to the
 * mediator's lists, as AreaAdd and AreaDelete do. Add, edit and delete do nothing while CanUseable
 * is false.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infrastructure.Helpers;
using Infrastructure.Views;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.Views;
using Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System;

namespace Module.Sensor.ViewModels
{
    public class AreaManageViewModel : SensorViewModelBase
    {
        public ObservableCollection<Area> Areas { get; set; }

        /// <summary>
        /// Fills Areas once after construction; the list starts empty and grows while the worker
        /// runs.
        /// </summary>
        private BackgroundWorker LoadInitItemsBgWorker;

        public AreaManageViewModel()
        {
            this.Areas = new ObservableCollection<Area>();

            this.LoadInitItemsBgWorker = new BackgroundWorker();
            // DoWork runs on a thread-pool thread, not the UI thread, and each mediator area is
            // added through InvokeAdd.
            this.LoadInitItemsBgWorker.DoWork +=
                delegate
                {
                    foreach (var area in SensorMediator.Instance.AreaManageAreas)
                    {
                        this.Areas.InvokeAdd(area);
                    }
                };
            this.LoadInitItemsBgWorker.RunWorkerAsync();

            this.ShowAreaPicViewCommand = new DelegateCommand<string>(this.ShowAreaPicView);
            this.AreaDeleteCommand = new DelegateCommand<string>(this.AreaDelete);
            this.AreaEditCommand = new DelegateCommand<string>(this.AreaEdit);
        }


       
        public void ShowAreaPicView(string imgUrl)
        {
            var areaPicExpanderView = new AreaPicWindow();
            areaPicExpanderView.ShowPic(imgUrl);
        }

        /// <summary>
        /// When the add window closes, the last entry of the mediator's Areas is appended to this
        /// list and the sender's text is shown as the prompt; the handler does not read the event
        /// arguments.
        /// </summary>
        public void AreaAdd()
        {
            if (!this.CanUseable) return;

            var areaAddWindow = new AreaOperateWindow();
            areaAddWindow.WindowClosed +=
                (s, e) =>
                {
                    Areas.Add(SensorMediator.Instance.Areas.Last());
                    base.ShowPrompt(s.ToString());
                };
            areaAddWindow.ShowAddWindow();
        }

        /// <summary>
        /// The id arrives from the command as a string, and an id with no matching area does
        /// nothing. The edit window receives the same Area instance that is held in Areas.
        /// </summary>
        private void AreaEdit(string strAreaId)
        {
            if (!this.CanUseable) return;

            int areaId = System.Convert.ToInt32(strAreaId);
            var areaModel = Areas.FirstOrDefault(v => v.AreaId == areaId);
            if (areaModel != null)
            {
                var areaEditWindow = new AreaOperateWindow();
                areaEditWindow.WindowClosed +=
                    (s, e) =>
                    {
                        base.ShowPrompt(s.ToString());
                    };
                areaEditWindow.ShowEditWindow(areaModel);
            }
        }

        /// <summary>
        /// Confirmation comes first. The guards are checked only after OK, so the user can confirm
        /// and then be told that the delete is refused.
        /// </summary>
        private void AreaDelete(string orgId)
        {
            if (!this.CanUseable) return;

            var oId = System.Convert.ToInt32(orgId);
            var area = Areas.FirstOrDefault(v => v.AreaId == oId);

            if (area != null)
            {
                var messageBoxResult = new MessageBoxWindow(
                    new MessageBoxViewModel()
                    {
                        ParentWindow = this.CurrentWindow,
                        MessageBoxText = "确认要删除此区域吗？此删除不可恢复！",
                        MsgBoxBtnType = InfMessageBoxButton.OKCancel
                    });
                messageBoxResult.ShowDialog();

                if (messageBoxResult.Result == InfMessageBoxResult.OK)
                {
                    // The first area of the mediator's list and area 0 can never be deleted, and
                    // an area that still has sensors must be emptied first.
                    if (area.Equals(SensorMediator.Instance.Areas.FirstOrDefault())
                        || area.AreaId == 0)
                    {
                        base.ShowPrompt("不能删除此区域!");
                        return;
                    }
                    if (area.Sensors.Count > 0)
                    {
                        base.ShowPrompt("请先删除该区域下设备!");
                        return;
                    }
                    // The processing box is shown modelessly and is closed after the repository
                    // call, which runs synchronously on this thread.
                    var messageBoxProcessing = new MessageBoxWindow(new MessageBoxViewModel()
                    {
                        ParentWindow = this.CurrentWindow,
                        MessageBoxText = this.InfLang.ProcessingLabel
                    });
                    messageBoxProcessing.Show();

                    // The stored record is deleted first; if DeleteArea throws, none of the three
                    // in-memory lists below changes.
                    SensorMediator.Instance.Repository.DeleteArea(oId);

                    // The area is removed from this list and from both mediator lists so all of
                    // them hold the same areas.
                    Areas.Remove(area);
                    SensorMediator.Instance.Areas.Remove(area);
                    SensorMediator.Instance.AreaManageAreas.Remove(area);

                    messageBoxProcessing.Close();
                    base.ShowPrompt("删除区域成功！");
                }
            }
        }

        public DelegateCommand<string> ShowAreaPicViewCommand { get; set; }

        public DelegateCommand<string> AreaEditCommand { get; set; }

        public DelegateCommand<string> AreaDeleteCommand { get; set; }
    }
}
