/*
 * Drives the send/receive control screen. It shares the mediator's link list, keeps one link as
 * CurrentLink, and moves that link between a diagnosis state and a view state. The constructor
 * picks the first link, or a blank Link when there are none, so CurrentLink is not null after
 * construction. LinkSelectedCommand switches the highlighted link by id. CurrentLinkDiag and
 * ReLinkDiag start diagnosis through LinkDiag, which turns away links without sensors, and
 * ReturnLink goes back to the view state; each ends with RefreshDiagState so the display follows
 * DiagState.
 */
using System;
using System.Linq;
using Module.Sensor.Models;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Helpers;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// 收发控制界面视图模型类
    /// </summary>
    public class SendReceiveViewModel : SensorViewModelBase
    {
        /// <summary>
        /// 当前链路对象
        /// </summary>
        private Link currentLink;

        /// <summary>
        /// 当前链路对象
        /// </summary>
        public Link CurrentLink
        {
            get
            {
                return currentLink;
            }
            set
            {
                currentLink = value;
                RaisePropertyChanged("CurrentLink");
            }
        }

        /// <summary>
        /// 链路列表
        /// </summary>
        public ObservableCollection<Link> Links { get; set; }
        /// <summary>
        /// 选中链路命令
        /// </summary>
        public DelegateCommand<object> LinkSelectedCommand { get; set; }
        public SendReceiveViewModel()
        {
            Links = SensorMediator.Instance.Links;
            LinkSelectedCommand = new DelegateCommand<object>(LinkSelected);
            Link link = SensorMediator.Instance.Links.FirstOrDefault();
            if (link != null)
            {
                // Only the first link gets its border shown here; the other links keep whatever
                // HorBorderVisibility they already had.
                link.HorBorderVisibility = System.Windows.Visibility.Visible;
                CurrentLink = link;
                CurrentLink.RefreshDiagState();
            }
            else
            {
                // With an empty link list a placeholder Link is used so bindings and later calls
                // on CurrentLink do not meet null; it is not added to Links.
                CurrentLink = new Link();
            }
        }

        /// <summary>
        /// 链路选中执行方法
        /// </summary>
        /// <param name="obj"></param>
        private void LinkSelected(object obj)
        {
            // The command parameter goes through Convert.ToInt32, so a numeric string such as "3"
            // or a boxed number both work. Every border is hidden and only the matching link's is
            // shown; if no id matches, CurrentLink stays as it was and is still refreshed.
            int linkId = Convert.ToInt32(obj);
            foreach (Link link in SensorMediator.Instance.Links)
            {
                link.HorBorderVisibility = System.Windows.Visibility.Collapsed;
                if (link.LinkId == linkId)
                {
                    link.HorBorderVisibility = System.Windows.Visibility.Visible;
                    CurrentLink = link;
                }
            }
            CurrentLink.RefreshDiagState();
        }

        public void CurrentLinkDiag()
        {
            if (CurrentLink != null)
            {
                // 在此处代码中锁死IsDiaged的状态，页面上通过点击的时候改变状态来达到自动诊断的效果
                CurrentLink.IsDiaged = false;
                LinkDiag();
            }
        }

        /// <summary>
        /// 链路诊断
        /// </summary>
        private void LinkDiag()
        {
            // With no sensors the flag is flipped back, so after CurrentLinkDiag it ends up true
            // again, and DiagState is left unchanged.
            if (CurrentLink.Sensors.Count == 0)
            {
                // 链路没有设备的情况下没有必要显示诊断界面
                CurrentLink.IsDiaged = !CurrentLink.IsDiaged;
                ShowPrompt("请先添加设备！");
                return;
            }
            CurrentLink.DiagState = LinkDiagState.Diag;
            CurrentLink.RefreshDiagState();
            CurrentLink.LinkDiag();
        }

        /// <summary>
        /// 重复诊断
        /// </summary>
        public void ReLinkDiag()
        {
            // IsDiaged picks the action: false starts a new diagnosis, true returns the link to
            // the view state.
            if (!CurrentLink.IsDiaged)
            {
                LinkDiag();
            }
            else
            {
                ReturnLink();
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void ReturnLink()
        {
            CurrentLink.DiagState = LinkDiagState.View;
            CurrentLink.RefreshDiagState();
        }
    }
}
