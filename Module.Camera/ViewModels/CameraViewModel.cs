/*
 * Runs a camera-monitoring screen. It lays out a square grid of video cells, starts and stops live
 * video in those cells through each camera's brand object, and manages cameras and their PTZ
 * presets, which are stored as CameraSensor records. Cameras, sensors and grid cells live in
 * collections shared through the CameraMediator singleton, and the repository persists each change
 * made to them here. SetSelectedRectangleColor sets the selection state together: the outlined
 * rectangle, the current grid cell and that cell's brand. Later video and PTZ actions read that
 * state. Video is hosted in a WindowsFormsHost whose message hook lets a click inside the native
 * video control select its cell.
 */
using Infrastructure;
using Infrastructure.Event;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Module.Camera.Brands;
using Module.Camera.Models;
using Module.Camera.Repository;
using Module.Camera.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FormIntegration = System.Windows.Forms.Integration;
using WinForms = System.Windows.Forms;
using Interop = System.Windows.Interop;

namespace Module.Camera.ViewModels
{
    public class CameraViewModel : CameraViewModelBase
    {
        private Models.Camera selectedCamera;
        private CameraGridView currentCameraGridView;
        /// <summary>
        /// Brand of the selected cell while that cell shows video, otherwise null. CameraPTZControl
        /// sends commands only through it.
        /// </summary>
        private ICameraBrand currentCameraBrand;
        private readonly IRepository repository;
        /// <summary>
        /// Shared Configuration instance. GridViewType is written back to Configuration.Path every
        /// time CurrentViewType is set.
        /// </summary>
        private readonly Configuration config;
        private IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;

        public Models.Camera SelectedCamera
        {
            get
            {
                return selectedCamera;
            }
            set
            {
                selectedCamera = value;
                RaisePropertyChanged("SelectedCamera");
            }
        }
        public ItemsControl UniformGridCamera { get; set; }
        /// <summary>
        /// Side length of the square grid. Setting it saves the configuration and rebuilds
        /// GridViews, even when the value is unchanged. For example, 3 takes the first 9 shared
        /// cells and stops all running video first.
        /// </summary>
        public int CurrentViewType
        {
            get { return config.GridViewType; }
            set
            {
                config.GridViewType = value;
                InfUtility.Serialize(config, Configuration.Path);
                ViewTypeChanged(value);
                RaisePropertyChanged("CurrentViewType");
            }
        }
        public Expander CurrentExpander { get; set; }
        /// <summary>
        /// Outline of the selected cell. It starts null and is replaced by a placeholder Rectangle
        /// on first use, so the Uid comparison has something to compare against.
        /// </summary>
        public Rectangle CurrentRectangle { get; private set; }
        /// <summary>
        /// Preset row currently highlighted, or null when none is. CameraSensorSelected sets it
        /// back to null when the same row is clicked twice.
        /// </summary>
        public Grid CurrentCameraSensorGrid { get; private set; }
        public CameraGridView CurrentCameraGridView
        {
            get
            {
                return currentCameraGridView;
            }
            set
            {
                currentCameraGridView = value;
                RaisePropertyChanged("CurrentCameraGridView");
            }
        }
        #region commands

        public DelegateCommand<DockPanel> GridViewLoadedCommand { get; set; }
        public DelegateCommand<Rectangle> GridViewSelectedCommand { get; set; }
        public DelegateCommand<object> CurrentViewTypeChangedCommand { get; set; }
        public DelegateCommand<object> CameraSensorSaveCommand { get; set; }
        public DelegateCommand<string> CameraSensorUpdateCommand { get; set; }
        public DelegateCommand<string> CameraSensorDeleteCommand { get; set; }
        public DelegateCommand<Grid> CameraSensorSelectedCommand { get; set; }
        public DelegateCommand<object> IsViewChangedCommand { get; set; }


        public DelegateCommand<object> CameraPTZControlCommand { get; set; }
        public DelegateCommand<Expander> ExpanderCameraExpandedCommand { get; set; }

        public DelegateCommand<string> CameraOperateCommand { get; set; }
        #endregion

        public IEnumerable<ICameraBrand> CameraBrands { get; set; }
        /// <summary>
        /// Cells shown in the current layout: a prefix of CameraGridViews, the full shared list.
        /// </summary>
        public ObservableCollection<CameraGridView> GridViews { get; set; }
        public ObservableCollection<CameraGridView> CameraGridViews { get; set; }

        public ICameraBrand CurrentCameraBrand
        {
            get { return currentCameraBrand; }
            set
            {
                currentCameraBrand = value;
                RaisePropertyChanged("CurrentCameraBrand");
            }
        }
        public ObservableCollection<SensorModel> Sensors { get; set; }
        public ObservableCollection<Models.Camera> Cameras { get; set; }
        /// <summary>
        /// The handler attached to the static InfMediator event captures this instance, so the
        /// event keeps the view model reachable for as long as it stays subscribed.
        /// </summary>
        public CameraViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            InfMediator.CameraGoToPresetEvent += (s, e) =>
            {
                if (s != null)
                {
                    GotoPreset(s as SensorModel);
                }
                
            };
            repository = new DbRepository();
            // config must be assigned before CurrentViewType is set, and GridViews must exist
            // before then too, because the setter clears and refills GridViews.
            config = Configuration.Instance;
            InfUtility.SetProperties(config, this);
            this.CameraGridViews = CameraMediator.Instance.CameraGridViews;
            this.GridViews = new ObservableCollection<CameraGridView>();

            this.Sensors = CameraMediator.Instance.Sensors;
            this.Cameras = CameraMediator.Instance.Cameras;

            this.CameraBrands = CameraMediator.Instance.CameraBrands;
            // Runs the full setter. It rewrites the configuration file and fills GridViews with
            // the first n×n cells; no video is stopped here because GridViews is still empty.
            this.CurrentViewType = config.GridViewType;

            this.CurrentViewTypeChangedCommand = new DelegateCommand<object>(this.CurrentViewTypeChanged);
            this.IsViewChangedCommand = new DelegateCommand<object>(this.IsViewChanged);
            this.GridViewLoadedCommand = new DelegateCommand<DockPanel>(this.GridViewLoaded);
            this.GridViewSelectedCommand = new DelegateCommand<Rectangle>(this.GridViewSelected);
            this.CameraPTZControlCommand = new DelegateCommand<object>(this.CameraPTZControl);

            this.CameraSensorDeleteCommand = new DelegateCommand<string>(this.CameraSensorDelete);
            this.CameraSensorUpdateCommand = new DelegateCommand<string>(this.CameraSensorUpdate);
            this.CameraSensorSaveCommand = new DelegateCommand<object>(this.CameraSensorSave);
            this.CameraSensorSelectedCommand = new DelegateCommand<Grid>(this.CameraSensorSelected);
            this.ExpanderCameraExpandedCommand = new DelegateCommand<Expander>(this.ExpanderCameraExpanded);
            this.CameraOperateCommand = new DelegateCommand<string>(this.CameraOperate);
        }

        /// <summary>
        /// Does nothing unless the base class's CanUseable flag is set. Unknown operation names are
        /// ignored.
        /// </summary>
        private void CameraOperate(string operateType)
        {
            if (!CanUseable) return;
            switch (operateType)
            {
                case "Add":
                    ShowCameraWindow();
                    break;
                case "Update":
                    // Each factory builds a brand object only so its ChineseName can be compared
                    // with the camera's BrandName. A fresh instance from the matching factory is
                    // attached before the camera is saved.
                    var brandFactory = CameraBrandFactory.GetCameraBrandFactories().FirstOrDefault(b => b.CreateCameraBrand().ChineseName.Equals(SelectedCamera.BrandName));
                    SelectedCamera.CameraBrand = brandFactory.CreateCameraBrand();
                    repository.UpdateCamera(SelectedCamera);
                    break;
                case "Delete":
                    DeleteCamera();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation first. An unsaved camera (CameraId 0) only gets a failure message.
        /// A camera shown in any cell is not deleted; the method shows a notice and returns true.
        /// Otherwise the repository row goes first, then the camera's presets leave the shared
        /// sensor list, then the camera leaves Cameras. CameraOperate ignores the result.
        /// </summary>
        private bool DeleteCamera()
        {
            var result = false;
            if (MessageBox.Show(string.Format("确认要删除摄像头：{0}吗？", selectedCamera.CameraName), "此删除不可恢复", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                if (SelectedCamera.CameraId != 0)
                {
                    var view = CameraMediator.Instance.CameraGridViews.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId && v.IsView == 1);
                    if (view != null)
                    {
                        MessageBox.Show(string.Format("此摄像头在预览中，请先停止预览。", selectedCamera.CameraName), "删除提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                        return true;
                    }
                    repository.DeleteCamera(SelectedCamera.CameraId);
                    var camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId);

                  
                    foreach (var sensor in SelectedCamera.CameraSensors)
                    {
                        CameraMediator.Instance.CameraSensors.Remove(sensor);
                    }
                    CameraMediator.Instance.Cameras.Remove(camera);
                    MessageBox.Show("删除摄像头信息成功", "提示");
                    result = true;
                }
                else
                {
                    MessageBox.Show("删除摄像头信息失败", "提示");
                }
            }
            return result;
        }

        #region commands actions
        /// <summary>
        /// Accordion behaviour. Opening one camera's expander collapses the previous one and
        /// selects that camera. The expander Uid holds the CameraId, and First throws if no camera
        /// matches it.
        /// </summary>
        void ExpanderCameraExpanded(Expander expanderCamera)
        {
            if (CurrentExpander == null) { CurrentExpander = new Expander(); }
            if (expanderCamera.Uid != CurrentExpander.Uid)
            {
                expanderCamera.IsExpanded = true;
                CurrentExpander.IsExpanded = false;
                SelectedCamera = Cameras.First(v => v.CameraId == Convert.ToInt32(expanderCamera.Uid));
            }
            CurrentExpander = expanderCamera;
        }

        /// <summary>
        /// uid is the sensor Id, looked up only among the selected camera's presets. Only the
        /// in-memory sensor is persisted; no PTZ command is sent.
        /// </summary>
        void CameraSensorUpdate(string uid)
        {
            var camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId);
            var sensor = camera.CameraSensors.FirstOrDefault(v => v.Id == Convert.ToInt32(uid));
            if (sensor != null)
            {
                repository.UpdateCameraSensor(sensor);
            }
        }
        /// <summary>
        /// id is the sensor Id; an empty id is ignored. The sensor leaves the camera's list, the
        /// shared list and the repository. If it was the highlighted row, the camera's selected
        /// preset is cleared, though CurrentCameraSensorGrid keeps pointing at that row.
        /// </summary>
        void CameraSensorDelete(string id)
        {
            if (id != "")
            {
                var nId = Convert.ToInt32(id);
                var sensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v => v.Id == nId);
                if (sensor == null) return;
                var camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == sensor.CameraId);
                camera.CameraSensors.Remove(sensor);
                CameraMediator.Instance.CameraSensors.Remove(sensor);
                repository.DeleteCameraSensor(nId);
                if (CurrentCameraSensorGrid != null)
                {
                    if (CurrentCameraSensorGrid.Uid == id)
                    {
                        camera.SelectedPresetName = "";
                        camera.SelectedPresetIndex = 0;
                    }
                }
            }
        }
        /// <summary>
        /// obj is the TextBox holding the preset name; an empty name does nothing. A Uid of "0"
        /// means a new preset; any other Uid is an existing preset index.
        /// </summary>
        void CameraSensorSave(object obj)
        {
            if (SelectedCamera.CameraId != 0)
            {
                Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId);
                var text = obj as TextBox;
                string presetName = text.Text;
                if (presetName == "") return;
                int presetIndex = 0;
                // A new index is 1 when the camera has no presets, otherwise the repository's last
                // index plus one. For example, a last index of 4 gives 5. InsertCameraSensor
                // returns the new Id, and SET_PRESET stores the camera's current position under
                // that index.
                if (text.Uid == "0")
                {
                    if (camera.CameraSensors.Count == 0)
                    {
                        presetIndex++;
                    }
                    else
                    {
                        presetIndex = repository.SelectLastPresetIndexQuery(camera.CameraId) + 1;
                    }

                    var newSensor = new CameraSensor() { PresetName = presetName, PresetIndex = presetIndex, CameraId = camera.CameraId };
                    newSensor.Id = repository.InsertCameraSensor(newSensor);
                    CameraMediator.Instance.CameraSensors.Add(newSensor);
                    camera.CameraSensors.Add(newSensor);
                    camera.CameraBrand.PTZPreset(camera.CameraBrand.BrandPTZCommand.SET_PRESET, presetIndex);

                }
                else
                {
                    // Renames the preset found by index, persists it and sends SET_PRESET again,
                    // so the stored position becomes the camera's current one.
                    presetIndex = Convert.ToInt32(text.Uid);
                    var sensor = camera.CameraSensors.FirstOrDefault(v => v.PresetIndex == presetIndex);
                    sensor.PresetIndex = presetIndex;
                    sensor.PresetName = presetName;
                    repository.UpdateCameraSensor(sensor);
                    camera.CameraBrand.PTZPreset(camera.CameraBrand.BrandPTZCommand.SET_PRESET, presetIndex);
                }
            }
        }
        /// <summary>
        /// Toggle on a preset row whose Uid is the sensor Id. Clicking a different row swaps the
        /// two backgrounds, records the preset on its camera and sends GOTO_PRESET. Clicking the
        /// same row again clears the selection and restores its normal background.
        /// </summary>
        private void CameraSensorSelected(Grid grid)
        {
            CameraSensor cameraSensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v => v.Id == Convert.ToInt32(grid.Uid));
            if (cameraSensor == null) return;
            Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == cameraSensor.CameraId);
            if (CurrentCameraSensorGrid == null) { CurrentCameraSensorGrid = new Grid(); }
            if (grid.Uid != CurrentCameraSensorGrid.Uid)
            {
                grid.Background = (Brush)new BrushConverter().ConvertFromString("#FFF9770B");
                CurrentCameraSensorGrid.Background = (Brush)new BrushConverter().ConvertFromString("#FF71D6CE");
                CurrentCameraSensorGrid = grid;
                if (camera != null)
                {
                    camera.SelectedPresetIndex = cameraSensor.PresetIndex;
                    camera.SelectedPresetName = cameraSensor.PresetName;
                    camera.CameraBrand.PTZPreset(camera.CameraBrand.BrandPTZCommand.GOTO_PRESET, cameraSensor.PresetIndex);
                }

            }
            else
            {
                if (camera != null)
                {
                    camera.SelectedPresetIndex = 0;
                    camera.SelectedPresetName = "";
                }
                grid.Background = (Brush)new BrushConverter().ConvertFromString("#FF71D6CE");
                CurrentCameraSensorGrid = null;
            }

        }


        /// <summary>
        /// The command parameter becomes the grid size; for example, "2" gives a 2×2 layout.
        /// </summary>
        void CurrentViewTypeChanged(object obj)
        {
            CurrentViewType = Convert.ToInt32(obj);
        }

        /// <summary>
        /// Acts only when the selected cell has a panel and live video. The integer command is
        /// passed through unchanged, and the brand decides its meaning.
        /// </summary>
        void CameraPTZControl(object command)
        {
            if (CurrentCameraGridView == null) return;
            if (CurrentCameraGridView.CameraPanel == null) return;
            if (CurrentCameraGridView.IsView == 0) return;
            if (CurrentCameraBrand != null)
            {
                CurrentCameraBrand.PTZControl(Convert.ToInt32(command));
            }
        }

        /// <summary>
        /// Called from the InfMediator event. SensorModel.Id is matched against
        /// CameraSensor.SensorId, not CameraSensor.Id. Only cells in the current layout with live
        /// video are searched, and the first match is moved to the preset.
        /// </summary>
        private void GotoPreset(SensorModel sensor)
        {
            
            var camSensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v=>v.SensorId==sensor.Id);
            if (camSensor!=null)
            {
                var view =this.GridViews.FirstOrDefault(v => v.CameraId == camSensor.CameraId && v.IsView==1);
                if (view!=null&&view.Camera!=null)
                {
                    var brand = view.Camera.CameraBrand;
                    brand.PTZPreset(brand.BrandPTZCommand.GOTO_PRESET, camSensor.PresetIndex);
                }
            }
        }


        #endregion

        #region tools
        /// <summary>
        /// Stops the video and clears the selection, but leaves each cell's IsView flag as it is.
        /// CameraPanel is reset because new DockPanels load for the new layout, and GridViewLoaded
        /// then restarts video in cells still flagged as live.
        /// </summary>
        public void ViewTypeChanged(int viewType)
        {
            ShutdownAllView();
            GridViews.Clear();
            CurrentRectangle = null;
            CurrentCameraBrand = null;
            CurrentCameraGridView = null;
            var gridViewsQuery = CameraGridViews.Take(viewType * viewType);
            foreach (var item in gridViewsQuery)
            {
                item.CameraPanel = null;
                this.GridViews.Add(item);
            }
        }
        /// <summary>
        /// Calls StopView for each live cell without changing IsView or the repository, so the
        /// cells keep their camera assignment.
        /// </summary>
        public void ShutdownAllView()
        {
            foreach (var grid in GridViews)
            {
                if (grid.IsView == 1)
                {
                    grid.Camera.CameraBrand.StopView();
                }
            }
        }
        private void GridViewSelected(Rectangle rect)
        {
            SetSelectedRectangleColor(rect);
        }
        /// <summary>
        /// The DockPanel Uid holds the cell number. If the cell already had a panel with live
        /// video, that video is stopped and the old panel emptied before the new panel is attached.
        /// </summary>
        private void GridViewLoaded(DockPanel dockPanel)
        {
            int panelId = Convert.ToInt32(dockPanel.Uid);
            var gridView = GridViews.FirstOrDefault(v => v.CellNumber == panelId);
            if (gridView.CameraPanel != null && gridView.IsView == 1)
            {
                gridView.Camera.CameraBrand.StopView();
                gridView.CameraPanel.Children.Clear();
                gridView.CameraPanel = null;
            }
            gridView.CameraPanel = dockPanel;
            if (gridView.IsView == 1)
            {
                // Queued on the dispatcher so it runs after the current load work. isClick false
                // means a failed start leaves IsView at 1, so the cell keeps its camera.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AddVideo(gridView, false);
                }));

            }
        }

        /// <summary>
        /// The rectangle Uid holds the cell number. Clicking the same rectangle again keeps its
        /// stroke, but the current cell and its brand are always recomputed. The brand is null
        /// unless the cell is live. The cell's DockPanel is found under the rectangle's parent.
        /// </summary>
        public void SetSelectedRectangleColor(Rectangle rect)
        {
            if (CurrentRectangle == null) { CurrentRectangle = new Rectangle(); }
            if (rect.Uid != CurrentRectangle.Uid)
            {
                rect.Stroke = (Brush)new BrushConverter().ConvertFromString("Orange");
                CurrentRectangle.Stroke = (Brush)new BrushConverter().ConvertFromString("#cdcdcd");
            }
            CurrentRectangle = rect;
            int rectId = Convert.ToInt32(CurrentRectangle.Uid);
            CurrentCameraGridView = GridViews.FirstOrDefault(v => v.CellNumber == rectId);
            CurrentCameraBrand = null;
            if (CurrentCameraGridView.IsView == 1)
            {
                CurrentCameraBrand = CurrentCameraGridView.Camera.CameraBrand;
            }
            CurrentCameraGridView.CameraPanel = WPFTreeHelper.FindChild<DockPanel>(rect.Parent);
        }

        /// <summary>
        /// obj is a CameraId, and camera.IsView is read as the requested state.
        /// </summary>
        private void IsViewChanged(object obj)
        {
            var cameraId = Convert.ToInt32(obj);
            var camera = Cameras.FirstOrDefault(i => i.CameraId == cameraId);
            if (camera.IsView)
            {
                // With no cell selected, the first free cell is selected. If no cell is free, the
                // request is reverted by clearing camera.IsView.
                if (CurrentCameraGridView == null)
                {
                    var currentView = GridViews.FirstOrDefault(v => v.IsView == 0);
                    if (currentView != null)
                    {
                        var panel = currentView.CameraPanel;
                        Rectangle rect = WPFTreeHelper.FindChild<Rectangle>(panel.Parent);
                        SetSelectedRectangleColor(rect);
                    }
                    else { camera.IsView = false; return; }

                }
                // A selected cell that already shows video has that video stopped before the new
                // camera replaces it.
                if (CurrentCameraGridView.IsView == 1)
                {
                    RemoveVideo(CameraGridViews.FirstOrDefault(v => v.CameraId == CurrentCameraGridView.CameraId && v.IsView == 1));
                }
                CurrentCameraGridView.CameraId = camera.CameraId;
                CurrentCameraGridView.Camera = camera;
                AddVideo(CurrentCameraGridView, true);

            }
            else
            {
                RemoveVideo(CameraGridViews.FirstOrDefault(v => v.CameraId == cameraId && v.IsView == 1));
            }


        }

        /// <summary>
        /// Camera.IsView is cleared first so it reads true only after StartView succeeds. On
        /// success the cell is marked live, the camera is locked (read-only and disabled), the cell
        /// is persisted, and the brand becomes current. On failure a click frees the cell, while a
        /// reload keeps its flag; in both cases the cell is persisted and the panel emptied. An
        /// exception only empties the panel.
        /// </summary>
        private void AddVideo(CameraGridView cameraGridView, bool isClick)
        {
            if (cameraGridView.Camera != null)
            {
                cameraGridView.Camera.IsView = false;
            }
            try
            {
                var host = new FormIntegration.WindowsFormsHost();
                host.MessageHook += new Interop.HwndSourceHook(host_MessageHook);
                cameraGridView.CameraPanel.Children.Add(host);
                host.Margin = new System.Windows.Thickness(2);

                cameraGridView.Camera.CellNumber = cameraGridView.CellNumber;
                if (cameraGridView.Camera.CameraBrand.StartView(host, cameraGridView.Camera))
                {
                    cameraGridView.IsView = 1;
                    cameraGridView.Camera.IsView = true;
                    cameraGridView.Camera.IsReadOnly = true;
                    cameraGridView.Camera.IsEnabled = false;
                    repository.UpdateCameraGridView(cameraGridView);
                    CurrentCameraBrand = cameraGridView.Camera.CameraBrand;
                }
                else
                {
                    if (isClick)
                    {
                        cameraGridView.IsView = 0;
                    }

                    repository.UpdateCameraGridView(cameraGridView);
                    cameraGridView.CameraPanel.Children.Clear();
                }
            }
            catch
            {
                cameraGridView.CameraPanel.Children.Clear();
            }
        }

        /// <summary>
        /// A null cell is ignored. StopView runs, then the cell is freed (IsView 0, CameraId 0) and
        /// persisted, and the camera is unlocked. The cell still references the camera afterwards.
        /// </summary>
        private void RemoveVideo(CameraGridView cameraGridView)
        {
            if (cameraGridView != null)
            {
                cameraGridView.Camera.IsView = true;
                cameraGridView.Camera.CameraBrand.StopView();
                cameraGridView.IsView = 0;
                cameraGridView.CameraId = 0;
                repository.UpdateCameraGridView(cameraGridView);
                cameraGridView.Camera.IsView = false;
                cameraGridView.Camera.IsReadOnly = false;
                cameraGridView.Camera.IsEnabled = true;
                cameraGridView.CameraPanel.Children.Clear();
                CurrentCameraBrand = null;
            }
        }

        /// <summary>
        /// On one specific message number, the hosted control's PictureBox or AxNetViewX child is
        /// found. Its Name holds the cell number, and that cell is selected, so clicking inside the
        /// video behaves like clicking the cell outline. handled is left unchanged, so normal
        /// processing of the message continues.
        /// </summary>
        private IntPtr host_MessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x0021)
            {
                var pic = WinForms.Control.FromHandle(hwnd)
                                      .Controls.OfType<WinForms.PictureBox>()
                                      .FirstOrDefault();
                var netView = WinForms.Control.FromHandle(hwnd)
                                      .Controls.OfType<AxNETVIEWXLib.AxNetViewX>()
                                      .FirstOrDefault();
                var ctrName = pic != null ? pic.Name : netView.Name;
                CurrentCameraGridView = GridViews.FirstOrDefault(v => v.CellNumber == Convert.ToInt32(ctrName));
                var panel = CurrentCameraGridView.CameraPanel;
                Rectangle rect = WPFTreeHelper.FindChild<Rectangle>(panel.Parent);
                SetSelectedRectangleColor(rect);
            }
            return hwnd;
        }

        /// <summary>
        /// The Closed handler is attached before the modal ShowDialog. After the dialog closes, the
        /// saved camera is put into the first free cell. SetSelectedRectangleColor sets
        /// CurrentCameraGridView, which the following lines rely on. If no cell is free, nothing is
        /// started.
        /// </summary>
        public void ShowCameraWindow()
        {
            var cameraView = new ModifyCameraWindow(new ModifyCameraViewModel());
            cameraView.Closed += (s, e) =>
            {
                var dataContext = cameraView.DataContext as ModifyCameraViewModel;
                var addedCamera = dataContext.SavedCamera;
                CameraGridView freeGridView = GridViews.FirstOrDefault(v => v.IsView == 0);
                if (freeGridView != null)
                {
                    var panel = freeGridView.CameraPanel;
                    Rectangle rect = WPFTreeHelper.FindChild<Rectangle>(panel.Parent);
                    SetSelectedRectangleColor(rect);
                    CurrentCameraGridView.CameraId = addedCamera.CameraId;
                    CurrentCameraGridView.Camera = addedCamera;
                    AddVideo(CurrentCameraGridView, true);
                }
            };
            cameraView.ShowDialog();
        }

        #endregion
    }
}
