/*
 * Runs the camera preview screen. It keeps a grid of video cells, lets the user pick one, and
 * starts or stops a camera's live view in that cell. It also steers the selected camera's
 * pan‑tilt‑zoom and manages the camera's named preset positions. The cameras, cells, sensors and
 * preset records come from CameraMediator.Instance, and most changes are written back through its
 * Repository. Picking a cell, by clicking its rectangle or the video control inside it, sets
 * CurrentCameraGridView and CurrentCameraBrand, and the PTZ and preview commands then act on
 * those. Live video sits in a WindowsFormsHost added to the cell's DockPanel. Switching the layout
 * or closing the main window stops every playing cell first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Unity;
using System.Windows.Shapes;
using System.Linq;
using Module.Camera.Models;
using Module.Camera.Views;
using Module.Camera.Brands;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Event;
using Infrastructure.Views;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Forms;

namespace Module.Camera.ViewModels
{
    /// <summary>
    /// 监控管理界面视图模型[设备预览]
    /// </summary>
    public class CameraManageViewModel : CameraViewModelBase
    {
        /// <summary>
        /// 当前选中的摄像头
        /// </summary>
        private Models.Camera selectedCamera;
        /// <summary>
        /// 取得或设置当前选中的摄像头
        /// </summary>
        public Models.Camera SelectedCamera
        {
            get { return selectedCamera; }
            set
            {
                selectedCamera = value;
                RaisePropertyChanged("SelectedCamera");
            }
        }

        /// <summary>
        /// 取得或设置网格面板
        /// </summary>
        public System.Windows.Controls.ItemsControl UniformGridCamera { get; set; }

        /// <summary>
        /// 当前预览布局方式（1：1个、2：4个、3：9个）
        /// </summary>
        public int CurrentViewType
        {
            get 
            {
                // The layout value lives in the shared Configuration, not in this view model.
                return Configuration.Instance.GridViewType;
            }
            set
            {
                // Every assignment saves the configuration to Configuration.Path and then rebuilds
                // the grid through ViewTypeChanged. Assigning the same value again still stops all
                // playing cells and reloads them.
                Configuration.Instance.GridViewType = value;
                InfUtility.Serialize(Configuration.Instance, Configuration.Path);
                ViewTypeChanged(value);
                RaisePropertyChanged("CurrentViewType");
            }
        }
        /// <summary>
        /// 当前Expander
        /// </summary>
        public System.Windows.Controls.Expander CurrentExpander { get; set; }
        /// <summary>
        /// 当前选中的矩形
        /// </summary>
        public System.Windows.Shapes.Rectangle CurrentRectangle { get; private set; }
        /// <summary>
        /// 当前选中的摄像头点位Grid
        /// </summary>
        public System.Windows.Controls.Grid CurrentCameraSensorGrid { get; private set; }
        /// <summary>
        /// 当前选中的视频面板
        /// </summary>
        private CameraGridView currentCameraGridView;
        /// <summary>
        /// 取得或设置当前选中的视频格子
        /// </summary>
        public CameraGridView CurrentCameraGridView
        {
            get { return currentCameraGridView; }
            set
            {
                currentCameraGridView = value;
                RaisePropertyChanged("CurrentCameraGridView");
            }
        }

        /// <summary>
        /// 取得或设置网格加载时命令
        /// </summary>
        public DelegateCommand<System.Windows.Controls.DockPanel> GridViewLoadedCommand { get; set; }
        /// <summary>
        /// 取得或设置矩形选取时命令
        /// </summary>
        public DelegateCommand<System.Windows.Shapes.Rectangle> GridViewSelectedCommand { get; set; }
        /// <summary>
        /// 取得或设置布局改变时命令
        /// </summary>
        public DelegateCommand<object> CurrentViewTypeChangedCommand { get; set; }
        /// <summary>
        /// 取得或设置保存摄像头点位命令
        /// </summary>
        public DelegateCommand<object> CameraSensorSaveCommand { get; set; }
        /// <summary>
        /// 取得或设置修改摄像头点位命令
        /// </summary>
        public DelegateCommand<string> CameraSensorUpdateCommand { get; set; }
        /// <summary>
        /// 取得或设置删除摄像头点位命令
        /// </summary>
        public DelegateCommand<string> CameraSensorDeleteCommand { get; set; }
        /// <summary>
        /// 取得或设置选择点位行命令
        /// </summary>
        public DelegateCommand<System.Windows.Controls.Grid> CameraSensorSelectedCommand { get; set; }
        /// <summary>
        /// 取得或设置改变摄像头预览状态命令
        /// </summary>
        public DelegateCommand<object> IsViewChangedCommand { get; set; }
        /// <summary>
        /// 取得或设置摄像头云台控制命令
        /// </summary>
        public DelegateCommand<object> CameraPTZControlCommand { get; set; }
        /// <summary>
        /// 取得或设置摄像头Expander展开命令
        /// </summary>
        public DelegateCommand<System.Windows.Controls.Expander> ExpanderCameraExpandedCommand { get; set; }
        /// <summary>
        /// 取得或设置编辑摄像头命令
        /// </summary>
        public DelegateCommand<string> CameraEditCommand { get; set; }
        /// <summary>
        /// 取得或设置删除摄像头命令
        /// </summary>
        public DelegateCommand<string> CameraDeleteCommand { get; set; }
        /// <summary>
        /// 取得或设置支持的品牌
        /// </summary>
        public IEnumerable<ICameraBrand> CameraBrands { get; set; }
        /// <summary>
        /// 取得或设置当前预览格子显示的摄像头
        /// </summary>
        public ObservableCollection<CameraGridView> GridViews { get; set; }
        /// <summary>
        /// 取得或设置视频格子集合
        /// </summary>
        public ObservableCollection<CameraGridView> CameraGridViews { get; set; }
        /// <summary>
        /// 当前选中格子的品牌接口
        /// </summary>
        private ICameraBrand currentCameraBrand;
        /// <summary>
        /// 取得或设置当前选中格子的品牌接口
        /// </summary>
        public ICameraBrand CurrentCameraBrand
        {
            get { return currentCameraBrand; }
            set
            {
                currentCameraBrand = value;
                RaisePropertyChanged("CurrentCameraBrand");
            }
        }
        /// <summary>
        /// 取得或设置点位列表
        /// </summary>
        public ObservableCollection<SensorModel> Sensors { get; set; }
        /// <summary>
        /// 取得或设置摄像头列表
        /// </summary>
        public ObservableCollection<Models.Camera> Cameras { get; set; }

        
        /// <summary>
        /// 构造函数
        /// </summary>
        public CameraManageViewModel()
        {
            // Only senders whose IsAlarm is true move a camera. GotoPreset then looks up the
            // preset record linked to that sensor.
            Infrastructure.InfMediator.CameraGoToPresetEvent += (s, e) =>
                {
                    if (s != null && ((SensorModel)s).IsAlarm) GotoPreset(s as SensorModel);
                };
            // The cells, sensors, cameras and brands are taken from CameraMediator.Instance.
            // Adding to or removing from them goes through the mediator's lists.
            CameraGridViews = CameraMediator.Instance.CameraGridViews;
            // GridViews starts empty and is filled by ViewTypeChanged with the cells that the
            // current layout shows.
            GridViews = new ObservableCollection<CameraGridView>();
            Sensors = CameraMediator.Instance.Sensors;
            Cameras = CameraMediator.Instance.Cameras;
            CameraBrands = CameraMediator.Instance.CameraBrands;
            // This assignment runs the setter: it saves the configuration and calls
            // ViewTypeChanged, which reads both CameraGridViews and GridViews. Both collections
            // must therefore be assigned before this line.
            CurrentViewType = Configuration.Instance.GridViewType;
            
            CurrentViewTypeChangedCommand = new DelegateCommand<object>(CurrentViewTypeChanged);
            IsViewChangedCommand = new DelegateCommand<object>(IsViewChanged);
            GridViewLoadedCommand = new DelegateCommand<DockPanel>(GridViewLoaded);
            GridViewSelectedCommand = new DelegateCommand<Rectangle>(GridViewSelected);
            CameraPTZControlCommand = new DelegateCommand<object>(CameraPTZControl);
            CameraSensorDeleteCommand = new DelegateCommand<string>(CameraSensorDelete);
            CameraSensorUpdateCommand = new DelegateCommand<string>(CameraSensorUpdate);
            CameraSensorSaveCommand = new DelegateCommand<object>(CameraSensorSave);
            CameraSensorSelectedCommand = new DelegateCommand<Grid>(CameraSensorSelected);
            ExpanderCameraExpandedCommand = new DelegateCommand<Expander>(ExpanderCameraExpanded);
            CameraEditCommand = new DelegateCommand<string>(CameraEdit);
            CameraDeleteCommand = new DelegateCommand<string>(CameraDelete);
            // When the main window closes, every visible cell that is still playing has its stream
            // stopped.
            CameraMediator.MainWindowClosed += (s, e) =>
                {
                    ShutdownAllView();
                };
        }

        #region 摄像头管理操作

        /// <summary>
        /// 添加摄像头
        /// </summary>
        public void CameraAdd()
        {
            // When CanUseable is false the command does nothing.
            if (!CanUseable) return;
            CameraOperateWindow cameraView = new CameraOperateWindow();
            cameraView.WindowClosed += (s, e) =>
            {
                // The prompt shows the text form of the sender that the operate window passes back
                // when it closes.
                ShowPrompt(s.ToString());
            };
            cameraView.ShowAddWindow();
        }

        /// <summary>
        /// 编辑摄像头
        /// </summary>
        /// <param name="cameraId">摄像头Id</param>
        public void CameraEdit(string cameraId)
        {
            if (!CanUseable) return;
            // The command parameter is the camera id as a string. Convert.ToInt32 throws a
            // FormatException for non-numeric text.
            Models.Camera oritem = Cameras.FirstOrDefault(v => v.CameraId == Convert.ToInt32(cameraId));
            if (oritem != null)
            {
                // The camera may not be edited while any cell, visible or not, is playing it.
                CameraGridView current = CameraMediator.Instance.CameraGridViews.FirstOrDefault(v => v.CameraId == oritem.CameraId && v.IsView == 1);
                if (current != null)
                {
                    ShowPrompt("摄像头在预览中，请先关闭！");
                    return;
                }
                CameraOperateWindow cameraView = new CameraOperateWindow();
                cameraView.WindowClosed += (s, e) =>
                {
                    ShowPrompt(s.ToString());
                };
                cameraView.ShowEditWindow(oritem);
            }
        }

        /// <summary>
        /// 删除摄像头
        /// </summary>
        /// <param name="cameraId">摄像头Id</param>
        public void CameraDelete(string cameraId)
        {
            if (!CanUseable) return;
            // Deleting asks for confirmation first, and only the OK result goes on.
            MessageBoxWindow msgBox = new MessageBoxWindow(new MessageBoxViewModel
            {
                ParentWindow = this.CurrentWindow,
                MessageBoxText = "确认要删除此摄像头吗？此删除不可恢复!",
                MsgBoxBtnType = InfMessageBoxButton.OKCancel
            });
            msgBox.ShowDialog();
            if (msgBox.Result == InfMessageBoxResult.OK)
            {
                Models.Camera oritem = Cameras.FirstOrDefault(v => v.CameraId == Convert.ToInt32(cameraId));
                if (oritem != null)
                {
                    // The preview check comes after the confirmation, so a confirmed delete can
                    // still be refused when the camera is playing in a cell.
                    CameraGridView current = CameraMediator.Instance.CameraGridViews.FirstOrDefault(v => v.CameraId == oritem.CameraId && v.IsView == 1);
                    if (current != null)
                    {
                        ShowPrompt("摄像头在预览中，请先关闭！");
                        return;
                    }
                    // Order of removal: the database row first, then each of the camera's preset
                    // records from the shared preset list, then the camera itself from the shared
                    // camera list.
                    CameraMediator.Instance.Repository.DeleteCamera(oritem.CameraId);
                    foreach (Models.CameraSensor cameraSensor in oritem.CameraSensors)
                        CameraMediator.Instance.CameraSensors.Remove(cameraSensor);
                    CameraMediator.Instance.Cameras.Remove(oritem);
                    ShowPrompt("删除摄像头信息成功！");
                }
            }
        }

        #region 摄像头点位
        /// <summary>
        /// Expander展开事件，加载RawCode，ValueCode
        /// </summary>
        /// <param name="expanderCamera"></param>
        private void ExpanderCameraExpanded(Expander expanderCamera)
        {
            // On the first call a new Expander is created, so the Uid comparison below never reads
            // a null CurrentExpander.
            if (this.CurrentExpander == null) this.CurrentExpander = new Expander();
            // Only opening a different expander changes state. The new one is expanded, the
            // previous one collapsed, and SelectedCamera is set from the Uid, which holds the
            // camera id. First throws if no camera has that id.
            if (expanderCamera.Uid != this.CurrentExpander.Uid)
            {
                expanderCamera.IsExpanded = true;
                this.CurrentExpander.IsExpanded = false;
                SelectedCamera = this.Cameras.First(v => v.CameraId == Convert.ToInt32(expanderCamera.Uid));
            }
            // The clicked expander becomes current even when it was already current.
            this.CurrentExpander = expanderCamera;
        }

        /// <summary>
        /// 修改摄像头预置点
        /// </summary>
        /// <param name="uid"></param>
        private void CameraSensorUpdate(string uid)
        {
            // The preset is found through SelectedCamera's own preset list using the record Id in
            // uid. Its current values are written to the repository unchanged.
            Models.Camera selectCamera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId);
            Models.CameraSensor cameraSensor = selectCamera.CameraSensors.FirstOrDefault(
                v => v.Id == Convert.ToInt32(uid));
            if (cameraSensor != null)
            {
                CameraMediator.Instance.Repository.UpdateCameraSensor(cameraSensor);
            }
        }

        /// <summary>
        /// 删除摄像头预置点
        /// </summary>
        /// <param name="id"></param>
        private void CameraSensorDelete(string id)
        {
            // An empty id is ignored. Any other value must parse as the preset record Id.
            if (id != "")
            {
                int cameraSensorId = Convert.ToInt32(id);
                Models.CameraSensor cameraSensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v => v.Id == cameraSensorId);
                if (cameraSensor == null) return;
                // The record is removed from the camera's list, then from the shared list, then
                // from the database.
                Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == cameraSensor.CameraId);
                camera.CameraSensors.Remove(cameraSensor);
                CameraMediator.Instance.CameraSensors.Remove(cameraSensor);
                CameraMediator.Instance.Repository.DeleteCameraSensor(cameraSensorId);
                // When the deleted row is the highlighted one, the camera's selected preset name
                // and index are cleared.
                if (this.CurrentCameraSensorGrid != null && this.CurrentCameraSensorGrid.Uid == id)
                {
                    camera.SelectedPresetName = "";
                    camera.SelectedPresetIndex = 0;
                }
            }
        }

        /// <summary>
        /// 保存摄像头预置点
        /// </summary>
        /// <param name="obj"></param>
        private void CameraSensorSave(object obj)
        {
            // Works only when SelectedCamera has a non-zero CameraId.
            if (SelectedCamera.CameraId != 0)
            {
                Models.Camera selectCamera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == SelectedCamera.CameraId);
                // The parameter is the name TextBox. A Uid of "0" means a new preset; any other
                // Uid is the PresetIndex of an existing one.
                System.Windows.Controls.TextBox tb = obj as System.Windows.Controls.TextBox;
                string text = tb.Text;
                // An empty name saves nothing.
                if (text == "") return;

                
                int presetIndex = 0;
                if (tb.Uid == "0")//添加预置点
                {
                    // A camera's first preset gets index 1. Later ones take the repository's last
                    // index plus one, e.g. last index 4 gives 5.
                    if (selectCamera.CameraSensors.Count == 0)
                        presetIndex++;
                    else
                        presetIndex = CameraMediator.Instance.Repository.SelectLastPresetIndexQuery(selectCamera.CameraId) + 1;
                    Models.CameraSensor cameraSensor = new Models.CameraSensor
                    {
                        PresetName = text,
                        PresetIndex = presetIndex,
                        CameraId = selectCamera.CameraId
                    };
                    // The record's Id comes from the insert's return value, and only then is the
                    // record added to the in-memory lists.
                    cameraSensor.Id = CameraMediator.Instance.Repository.InsertCameraSensor(cameraSensor);
                    CameraMediator.Instance.CameraSensors.Add(cameraSensor);
                    selectCamera.CameraSensors.Add(cameraSensor);

                    // SET_PRESET tells the camera to store its current position under the new
                    // index.
                    selectCamera.CameraBrand.PTZPreset(selectCamera.CameraBrand.BrandPTZCommand.SET_PRESET, presetIndex);
                }
                else//修改预置点
                {
                    // In the edit path the record is found by PresetIndex and renamed and saved.
                    // SET_PRESET then stores the camera's current position under that index again,
                    // so the stored position is overwritten as well as the name.
                    presetIndex = Convert.ToInt32(tb.Uid);
                    Models.CameraSensor cameraSensor = selectCamera.CameraSensors.FirstOrDefault(v => v.PresetIndex == presetIndex);
                    cameraSensor.PresetIndex = presetIndex;
                    cameraSensor.PresetName = text;
                    CameraMediator.Instance.Repository.UpdateCameraSensor(cameraSensor);
                    selectCamera.CameraBrand.PTZPreset(selectCamera.CameraBrand.BrandPTZCommand.SET_PRESET, presetIndex);
                }
            }
        }

        /// <summary>
        /// 选中预置点
        /// </summary>
        /// <param name="grid"></param>
        private void CameraSensorSelected(Grid grid)
        {
            // The row Grid's Uid holds the preset record Id.
            Models.CameraSensor cameraSensor = CameraMediator.Instance.CameraSensors
                .FirstOrDefault(v => v.Id == Convert.ToInt32(grid.Uid));
            if (cameraSensor == null) return;
            Models.Camera camera = CameraMediator.Instance.Cameras.FirstOrDefault(v => v.CameraId == cameraSensor.CameraId);
            // On the first call a new Grid is created so the Uid comparison below has an object to
            // compare against.
            if (this.CurrentCameraSensorGrid == null) this.CurrentCameraSensorGrid = new Grid();
            // Clicking works as a toggle. A new row gets the highlight brush, the previous row
            // gets the plain brush, and the camera is sent to the preset with GOTO_PRESET.
            // Clicking the highlighted row again clears the camera's selected preset and the
            // highlight.
            if (grid.Uid != this.CurrentCameraSensorGrid.Uid)
            {
                grid.Background = new BrushConverter().ConvertFromString("#FFF9770B") as SolidColorBrush;
                this.CurrentCameraSensorGrid.Background = new BrushConverter().ConvertFromString("#FF71D6CE") as SolidColorBrush;
                this.CurrentCameraSensorGrid = grid;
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
                grid.Background = new BrushConverter().ConvertFromString("#FF71D6CE") as SolidColorBrush;
                this.CurrentCameraSensorGrid = null;
            }
        }
        #endregion

        #endregion

        #region 网格操作

        /// <summary>
        /// 当前预览布局改变时，调用此方法
        /// </summary>
        /// <param name="obj"></param>
        private void CurrentViewTypeChanged(object obj)
        {
            // A layout value n shows n × n cells, e.g. 2 shows 4. The property setter does the
            // saving and the rebuild.
            CurrentViewType = Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云台操作
        /// </summary>
        /// <param name="command"></param>
        private void CameraPTZControl(object command)
        {
            // PTZ commands go out only when a cell is selected, has a panel, is playing, and has a
            // known brand. The command parameter is converted to an int code for PTZControl.
            if (this.CurrentCameraGridView == null || this.CurrentCameraGridView.CameraPanel == null) return;
            if (this.CurrentCameraGridView.IsView == 0) return;
            if (CurrentCameraBrand != null)
                CurrentCameraBrand.PTZControl(Convert.ToInt32(command));
        }

        /// <summary>
        /// 选中的格子转到预置点
        /// </summary>
        /// <param name="sensor"></param>
        private void GotoPreset(SensorModel sensor)
        {
            // A sensor is tied to a preset record through SensorId. Only a camera playing in a
            // visible cell is moved.
            var cameraSensor = CameraMediator.Instance.CameraSensors.FirstOrDefault(v => v.SensorId == sensor.Id);
            if (cameraSensor != null)
            {
                var current = this.GridViews.FirstOrDefault(v => v.CameraId == cameraSensor.CameraId && v.IsView == 1);
                if (current != null && current.Camera != null)
                {
                    ICameraBrand brand = current.Camera.CameraBrand;
                    brand.PTZPreset(brand.BrandPTZCommand.GOTO_PRESET, cameraSensor.PresetIndex);
                }
            }
        }

        /// <summary>
        /// 预览布局改变时调用
        /// </summary>
        /// <param name="viewType"></param>
        public void ViewTypeChanged(int viewType)
        {
            // Playing streams are stopped before the visible list is cleared. The cell, brand and
            // rectangle selection is reset because those cells are about to be rebuilt.
            ShutdownAllView();
            GridViews.Clear();
            CurrentRectangle = null;
            CurrentCameraBrand = null;
            CurrentCameraGridView = null;
            // Takes the first n × n cells in CameraGridViews order, e.g. 3 gives the first 9. If
            // fewer cells exist, fewer are shown.
            var gridViewsQuery = CameraGridViews.Take(viewType * viewType);
            foreach (CameraGridView ocgv in gridViewsQuery)
            {
                // The old panels are dropped. GridViewLoaded attaches each new DockPanel and
                // restarts cells whose IsView is still 1.
                ocgv.CameraPanel = null;
                GridViews.Add(ocgv);
            }
        }

        /// <summary>
        /// 关闭所有视频预览
        /// </summary>
        public void ShutdownAllView()
        {
            // Only the stream is stopped. IsView and CameraId stay as they are, so the cell can be
            // reopened when its panel loads again.
            foreach (CameraGridView cgv in GridViews)
            {
                if (cgv.IsView == 1)
                    cgv.Camera.CameraBrand.StopView();
            }
        }

        /// <summary>
        /// 通过点击矩形选取视频格子
        /// </summary>
        /// <param name="rect"></param>
        private void GridViewSelected(Rectangle rect)
        {
            SetSelectedRectangleColor(rect);
        }

        /// <summary>
        /// 视频格子加载时调用
        /// </summary>
        /// <param name="dockPanel"></param>
        private void GridViewLoaded(DockPanel dockPanel)
        {
            // The DockPanel's Uid holds the cell number, which is matched against CellNumber.
            int panelId = Convert.ToInt32(dockPanel.Uid);
            CameraGridView gridView = GridViews.FirstOrDefault(v => v.CellNumber == panelId);
            // If the cell already had a panel with a playing stream, that stream is stopped and
            // the old panel emptied before the new panel is attached.
            if (gridView.CameraPanel != null && gridView.IsView == 1)
            {
                gridView.Camera.CameraBrand.StopView();
                gridView.CameraPanel.Children.Clear();
                gridView.CameraPanel = null;
            }
            gridView.CameraPanel = dockPanel;
            // A cell that was playing is restarted. The call is queued on the dispatcher, so it
            // runs after the current loading work. isClick is false, so a failed restart leaves
            // IsView at 1.
            if (gridView.IsView == 1)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AddVideo(gridView, false);
                }));
        }
        
        /// <summary>
        /// 设置选中矩形样式
        /// </summary>
        /// <param name="rect"></param>
        public void SetSelectedRectangleColor(Rectangle rect)
        {
            // On the first call a new Rectangle is created so the Uid comparison has something to
            // compare against.
            if (CurrentRectangle == null) CurrentRectangle = new Rectangle();
            // Selecting a new rectangle makes its stroke orange and resets the previous
            // rectangle's stroke. Selecting the same one leaves the colours as they are.
            if (rect.Uid != CurrentRectangle.Uid)
            {
                rect.Stroke = new BrushConverter().ConvertFromString("Orange") as SolidColorBrush;
                CurrentRectangle.Stroke = new BrushConverter().ConvertFromString("#cdcdcd") as SolidColorBrush;
            }
            CurrentRectangle = rect;
            // The rectangle's Uid is the cell number used to find the CameraGridView.
            int rectId = Convert.ToInt32(CurrentRectangle.Uid);
            CurrentCameraGridView = GridViews.FirstOrDefault(v => v.CellNumber == rectId);
            // The current brand is set only when the selected cell is playing. PTZ commands then
            // have nothing to drive on an idle cell.
            CurrentCameraBrand = null;
            if (CurrentCameraGridView.IsView == 1)
            {
                CurrentCameraBrand = CurrentCameraGridView.Camera.CameraBrand;
            }
            // The cell's panel is found again from the rectangle's parent each time it is
            // selected.
            CurrentCameraGridView.CameraPanel = WPFTreeHelper.FindChild<DockPanel>(rect.Parent);
        }

        /// <summary>
        /// 预览状态改变时
        /// </summary>
        /// <param name="obj">摄像头 Id</param>
        private void IsViewChanged(object obj)
        {
            // obj is the camera id. The camera's IsView tells which way to go: true opens a
            // preview, false closes it.
            int cameraId = Convert.ToInt32(obj);
            Models.Camera item = Cameras.FirstOrDefault(i => i.CameraId == cameraId);
            if (item.IsView)//开启预览
            {
                // With no cell selected, the first idle visible cell is selected automatically. If
                // none is idle, the user is prompted and the camera's IsView is set back to false.
                if (CurrentCameraGridView == null)
                {
                    var current = GridViews.FirstOrDefault(v => v.IsView == 0);
                    if (current != null)
                    {
                        var panel = current.CameraPanel;
                        Rectangle rect = WPFTreeHelper.FindChild<Rectangle>(panel.Parent);
                        SetSelectedRectangleColor(rect);
                    }
                    else
                    {
                        ShowPrompt("请先选择视频格子");
                        item.IsView = false;
                        return;
                    }
                }
                // Opening a camera in a playing cell first stops the camera already there.
                // RemoveVideo is given the first playing CameraGridViews entry with that CameraId.
                if (CurrentCameraGridView.IsView == 1)
                {
                    RemoveVideo(CameraGridViews.FirstOrDefault(v => v.CameraId == CurrentCameraGridView.CameraId && v.IsView == 1));
                }
                // The selected cell is bound to this camera before the stream starts.
                CurrentCameraGridView.CameraId = item.CameraId;
                CurrentCameraGridView.Camera = item;
                AddVideo(CurrentCameraGridView, true);
            }
            else//关闭预览
            {
                // Closing looks for the playing cell, across all cells, that shows this camera.
                RemoveVideo(CameraGridViews.FirstOrDefault(v => v.CameraId == cameraId && v.IsView == 1));
            }
            
        }

        /// <summary>
        /// 添加预览
        /// </summary>
        /// <param name="cameraGridView">视屏格子</param>
        /// <param name="isClick">是否点击</param>
        private void AddVideo(CameraGridView cameraGridView, bool isClick)
        {
            // The camera's IsView is cleared first and set to true only when StartView succeeds,
            // so after any failure it reads false.
            if (cameraGridView.Camera != null)
            {
                cameraGridView.Camera.IsView = false;
            }
            try
            {
                // The host goes into the cell's panel before StartView, so the brand receives a
                // host that is already part of the layout.
                WindowsFormsHost host = new WindowsFormsHost();
                // The hook lets a click on the hosted control select its cell, through
                // host_MessageHook.
                host.MessageHook += new HwndSourceHook(host_MessageHook);//将host信息拦截到host_MessageHook
                cameraGridView.CameraPanel.Children.Add(host);
                host.Margin = new Thickness(2);
                // The camera is given the number of the cell that shows it.
                cameraGridView.Camera.CellNumber = cameraGridView.CellNumber;
                // On success the cell is marked as playing, the camera is locked against editing,
                // the cell is saved, and its brand becomes the current one for PTZ.
                if (cameraGridView.Camera.CameraBrand.StartView(host, cameraGridView.Camera))
                {
                    cameraGridView.IsView = 1;
                    cameraGridView.Camera.IsView = true;
                    cameraGridView.Camera.IsReadOnly = true;
                    cameraGridView.Camera.IsEnabled = false;
                    CameraMediator.Instance.Repository.UpdateCameraGridView(cameraGridView);
                    CurrentCameraBrand = cameraGridView.Camera.CameraBrand;
                }
                else
                {
                    // On failure, a preview the user started marks the cell idle, while a reload
                    // keeps its IsView. The cell is saved either way and the host is removed.
                    if (isClick) cameraGridView.IsView = 0;
                    CameraMediator.Instance.Repository.UpdateCameraGridView(cameraGridView);//视频格子保存
                    cameraGridView.CameraPanel.Children.Clear();
                }
            }
            catch
            {
                // Any exception only removes the host. The cell's state is neither changed nor
                // saved.
                cameraGridView.CameraPanel.Children.Clear();
            }
        }
        /// <summary>
        /// 移除视频
        /// </summary>
        /// <param name="cameraGridView"></param>
        private void RemoveVideo(CameraGridView cameraGridView)
        {
            // A null cell, meaning no matching playing cell was found, is ignored.
            if (cameraGridView != null)
            {
                // The stream is stopped, the cell is cleared and saved, then the camera is
                // unlocked and its IsView is left false.
                cameraGridView.Camera.IsView = true;
                cameraGridView.Camera.CameraBrand.StopView();
                cameraGridView.IsView = 0;
                cameraGridView.CameraId = 0;
                CameraMediator.Instance.Repository.UpdateCameraGridView(cameraGridView);
                cameraGridView.Camera.IsView = false;
                cameraGridView.Camera.IsReadOnly = false;
                cameraGridView.Camera.IsEnabled = true;
                cameraGridView.CameraPanel.Children.Clear();
                CurrentCameraBrand = null;
            }
        }

        /// <summary>
        /// 拦截窗体消息
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr host_MessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only messages with id 0x0021 are acted on. Every message is passed back unhandled.
            if (msg == 0x0021)
            {
                // The hosted WinForms control, a PictureBox or else an AxNetViewX, carries the
                // cell number as its Name. That name selects the cell and its rectangle.
                PictureBox picturebox = System.Windows.Forms.Control.FromHandle(hwnd).Controls.OfType<PictureBox>().FirstOrDefault();
                AxNETVIEWXLib.AxNetViewX axnetviewx = System.Windows.Forms.Control.FromHandle(hwnd).Controls.OfType<AxNETVIEWXLib.AxNetViewX>().FirstOrDefault();
                string ctrName = picturebox != null ? picturebox.Name : axnetviewx.Name;
                CurrentCameraGridView = GridViews.FirstOrDefault(v => v.CellNumber == Convert.ToInt32(ctrName));
                DockPanel dockPanel = CurrentCameraGridView.CameraPanel;
                Rectangle rect = WPFTreeHelper.FindChild<System.Windows.Shapes.Rectangle>(dockPanel.Parent);
                SetSelectedRectangleColor(rect);
            }
            // handled stays false, so the host still processes the message normally.
            return hwnd;
        }
        #endregion

        #region 创建监控
        /// <summary>
        /// 弹出添加配置监控窗体
        /// </summary>
        public void ShowCameraWindow()
        {
            // After the modal window closes, the camera it saved is started in the first idle
            // visible cell. If no cell is idle, the camera is not shown.
            ModifyCameraWindow cameraView  = new ModifyCameraWindow( new ModifyCameraViewModel());
            cameraView.Closed += (s, e) =>
            {
                Models.Camera camera = (cameraView.DataContext as ModifyCameraViewModel).SavedCamera;
                CameraGridView cgv = GridViews.FirstOrDefault(v => v.IsView == 0);
                if (cgv != null)
                {
                    var panel = cgv.CameraPanel;
                    Rectangle rect = WPFTreeHelper.FindChild<System.Windows.Shapes.Rectangle>(panel.Parent);
                    SetSelectedRectangleColor(rect);
                    // SetSelectedRectangleColor has just made the idle cell current, so the camera
                    // is bound to that cell.
                    CurrentCameraGridView.CameraId = camera.CameraId;
                    CurrentCameraGridView.Camera = camera;
                    AddVideo(CurrentCameraGridView, true);
                }
            };
            cameraView.ShowDialog();
        }

        #endregion
    }
}
