/*
 * A process-wide singleton, built once by the static constructor, that loads what the camera
 * screens share from the repository and links it in memory. Each camera gets a new brand object
 * chosen by its BrandName and the presets whose CameraId matches. Each grid cell gets its camera
 * object, so cameras must be loaded before grid views. MainWindowClose only relays a static event
 * so that views can stop their previews.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure.Event;
using Module.Camera.Brands;
using Module.Camera.Models;
using Module.Camera.Repository;

namespace Module.Camera
{
    /// <summary>
    /// 摄像头模块共享的数据：摄像头（含品牌与预置点）、视频格子、预置点、气体检测点与品牌
    /// </summary>
    public class CameraMediator
    {
        static CameraMediator()
        {
            Instance = new CameraMediator();
        }

        private CameraMediator()
        {
            DbRepository repository = new DbRepository();
            Repository = repository;
            // This list holds one instance per brand; the loop below gives each camera its own new
            // instance, so each camera holds its own preview control.
            CameraBrands = CameraBrandFactory.GetCameraBrandFactories().Select(f => f.CreateCameraBrand()).ToList();
            CameraSensors = new ObservableCollection<CameraSensor>(repository.GetCameraSensors());
            Cameras = new ObservableCollection<Models.Camera>(repository.GetCameras());
            foreach (Models.Camera camera in Cameras)
            {
                // Picks the factory whose brand name equals the stored BrandName and makes a new
                // brand from it; string.Equals compares exactly and is case-sensitive.
                camera.CameraBrand = CameraBrandFactory.GetCameraBrandFactories().FirstOrDefault(b => b.CreateCameraBrand().ChineseName.Equals(camera.BrandName)).CreateCameraBrand();
                foreach (CameraSensor cameraSensor in CameraSensors.Where(v => v.CameraId == camera.CameraId))
                {
                    camera.CameraSensors.Add(cameraSensor);
                }
            }
            CameraGridViews = new ObservableCollection<CameraGridView>(repository.GetCameraGridViews());
            foreach (CameraGridView cameraGridView in CameraGridViews)
            {
                // A cell with CameraId 0 or an unknown id gets a null Camera.
                cameraGridView.Camera = Cameras.FirstOrDefault(v => v.CameraId == cameraGridView.CameraId);
            }
            Sensors = new ObservableCollection<SensorModel>(repository.GetSensors());
        }

        public static CameraMediator Instance { get; private set; }

        /// <summary>
        /// 主窗口关闭时触发（由MainWindowClose引发），各界面据此停止所有预览
        /// </summary>
        public static event EventHandler MainWindowClosed;

        /// <summary>
        /// 主窗口关闭时由主程序调用
        /// </summary>
        public static void MainWindowClose()
        {
            // With no subscribers the call does nothing.
            if (MainWindowClosed != null)
            {
                MainWindowClosed(null, EventArgs.Empty);
            }
        }

        public IRepository Repository { get; private set; }

        public IEnumerable<ICameraBrand> CameraBrands { get; private set; }

        public ObservableCollection<Models.Camera> Cameras { get; private set; }

        /// <summary>
        /// 视频格子，按格子编号1..9
        /// </summary>
        public ObservableCollection<CameraGridView> CameraGridViews { get; private set; }

        /// <summary>
        /// 所有摄像头的预置点
        /// </summary>
        public ObservableCollection<CameraSensor> CameraSensors { get; private set; }

        /// <summary>
        /// 可关联预置点的气体检测点
        /// </summary>
        public ObservableCollection<SensorModel> Sensors { get; private set; }
    }
}
