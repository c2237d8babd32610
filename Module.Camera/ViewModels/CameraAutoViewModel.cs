/*
 * A view model that shows one camera's live video next to a text line about a sensor, inside a
 * Prism region. When the video panel first loads, it picks the brand factory whose created brand
 * has a Chinese name equal to CurrentCamera.BrandName. It then starts the view in a Windows Forms
 * host and, if a camera-sensor pairing is known, moves the camera to that pairing's preset. The
 * message panel gets an orange-red Windows Forms label with the sensor text. Closing, by command
 * or by CameraAutoCloseEvent, stops the video, closes popup and removes the view; CurrentCamera,
 * SensorInfo and popup must be set before these run.
 */
using Infrastructure.Event;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using CommonServiceLocator;
using Module.Camera.Brands;
using Module.Camera.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Module.Camera.Views;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;

namespace Module.Camera.ViewModels
{
    public class CameraAutoViewModel : CameraViewModelBase
    {
        public Models.Camera CurrentCamera { get; set; }
        /// <summary>
        /// Closed by CloseVideo and CloseWindow whenever a brand exists, so it must be assigned by
        /// then.
        /// </summary>
        public Popup popup { get; set; }
        public DockPanel CameraDockPanel { get; set; }
        public DockPanel MsgDockPanel { get; set; }
        public SensorModel SensorInfo { get; set; }

        /// <summary>
        /// Built by AddVideo from SensorInfo; the setter raises a change notification.
        /// </summary>
        private String sensorStr;
        public String SensorStr
        {
            get { return sensorStr; }
            set
            {
                sensorStr = value;
                RaisePropertyChanged("SensorStr");
            }
        }

        private ICameraBrand currentCameraBrand;
        public ICameraBrand CurrentCameraBrand
        {
            get { return currentCameraBrand; }
            set
            {
                currentCameraBrand = value;
                RaisePropertyChanged("CurrentCameraBrand");
            }

        }

        public DelegateCommand<DockPanel> GridViewLoadedCommand { get; set; }
        public DelegateCommand<DockPanel> MsgPanelLoadedCommand { get; set; }

        public DelegateCommand<object> CloseWindowCommand { get; set; }

        IEventAggregator eventAggregator;



        /// <summary>
        /// The region is looked up once here, so it must already be registered with the region
        /// manager when this view model is created.
        /// </summary>
        public CameraAutoViewModel(IEventAggregator eventAggregator)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            cameraAutoRegion = regionManager.Regions[CameraModule.CameraAutoRegionName];
            GridViewLoadedCommand = new DelegateCommand<DockPanel>(GridViewLoaded);
            MsgPanelLoadedCommand = new DelegateCommand<DockPanel>(MsgPanelLoaded);
            CloseWindowCommand = new DelegateCommand<object>(CloseWindow);

            this.eventAggregator = eventAggregator;
            //关闭事件订阅
            this.eventAggregator.GetEvent<CameraAutoCloseEvent>().Subscribe(CloseWindow);
        }

        private void MsgPanelLoaded(DockPanel dockPanel)
        {
            // Only the first Loaded event is handled; a later load keeps the existing panel and
            // label.
            if (MsgDockPanel != null)
                return;
            MsgDockPanel = dockPanel;

            WindowsFormsHost label = new WindowsFormsHost();

            MsgDockPanel.Children.Add(label);
            label.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            label.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            label.Width = 698;
            label.Height = 30;

            System.Windows.Forms.Label txtWin = new System.Windows.Forms.Label();
            // The text is copied once, so the label shows the sensor line only if AddVideo ran
            // first; later changes to SensorStr do not reach it.
            txtWin.Text = SensorStr;
            txtWin.ForeColor = System.Drawing.Color.OrangeRed;
            txtWin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            label.Child = txtWin;
        }

        /// <summary>
        /// 视频加载
        /// </summary>
        /// <param name="dockPanel"></param>
        private void GridViewLoaded(DockPanel dockPanel)
        {
            // CameraDockPanel is set before the try block, so a failed start is not retried on a
            // later load.
            if (CameraDockPanel != null)
                return;
            CameraDockPanel = dockPanel;
            try
            {
                // A brand is created from each factory just to compare names; if none matches, the
                // null result makes the next line throw and the catch clears the panel.
                CameraBrandFactory camereBradFactory = CameraBrandFactory.GetCameraBrandFactories().FirstOrDefault(b => b.CreateCameraBrand().ChineseName.Equals(CurrentCamera.BrandName));
                CurrentCameraBrand = camereBradFactory.CreateCameraBrand();
                AddVideo();
            }
            catch
            {
                // Any failure in the brand lookup or the video start removes whatever was added to
                // the panel.
                dockPanel.Children.Clear();
            }
        }

        private void AddVideo()
        {
            // For name S1 in the "超时" state the text is "S1(超时)"; any other state adds gas,
            // concentration and unit, e.g. "S1(state,CO,25ppm)".
            if (SensorInfo.SensorState.Equals("超时"))
            {
                SensorStr = string.Format("{0}({1})", SensorInfo.Name, SensorInfo.SensorState);
            }
            else
            {
                SensorStr = string.Format("{0}({1},{2},{3}{4})", SensorInfo.Name, SensorInfo.SensorState, SensorInfo.GasName, SensorInfo.Concentration, SensorInfo.GasUnit);
            }

            WindowsFormsHost win = new WindowsFormsHost();
            // The host is placed in the panel before StartView receives it.
            CameraDockPanel.Children.Add(win);
            //加载视频
            if (CurrentCameraBrand.StartView(win, CurrentCamera))
            {
                // A preset move happens only when the mediator holds a pairing for both this
                // sensor and this camera.
                CameraSensor cameraSensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v => v.SensorId == SensorInfo.Id && v.CameraId == CurrentCamera.CameraId);
                if (cameraSensor != null)
                {
                    CurrentCameraBrand.PTZPreset(CurrentCameraBrand.BrandPTZCommand.GOTO_PRESET, cameraSensor.PresetIndex);
                }
            }
            else
                CameraDockPanel.Children.Clear();
        }

        /// <summary>
        /// Stops the video and closes the popup only when a brand was created; returns true in
        /// every case.
        /// </summary>
        public bool CloseVideo()
        {
            if (CurrentCameraBrand != null)
            {
                CurrentCameraBrand.StopView();
                popup.IsOpen = false;
            }
            return true;
        }

        private void CloseWindow(object obj)
        {
            if (CurrentCameraBrand != null)
            {
                // An argument whose string form is empty closes the window for any sensor;
                // otherwise it is read as a sensor id, so "5" with SensorInfo.Id 7 returns without
                // closing.
                if (obj.ToString() != "" && SensorInfo.Id != Convert.ToInt32(obj))
                    return;
                else
                {
                    CurrentCameraBrand.StopView();
                    popup.IsOpen = false;
                    // Only the first CameraAutoView found in the region is removed.
                    CameraAutoView View = cameraAutoRegion.Views.OfType<CameraAutoView>().FirstOrDefault();
                    if (View != null)
                    {
                        cameraAutoRegion.Remove(View);
                    }
                }
            }
        }

        IRegion cameraAutoRegion;
    }
}
