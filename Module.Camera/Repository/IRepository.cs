/*
 * Declares the storage contract for camera grid views, cameras and camera sensors. Each set has a
 * delete by id, a read of all records, an insert and an update, all returning int. A per-camera
 * query for the last preset index is added.
 */
using System.Collections.Generic;
using Module.Camera.Models;

namespace Module.Camera.Repository
{
    public interface IRepository
    {
        int DeleteCameraGridView(int cameraGridViewId);
        IEnumerable<CameraGridView> GetCameraGridViews();
        int InsertCameraGridView(CameraGridView cameraGridView);
        int UpdateCameraGridView(CameraGridView cameraGridView);

        int DeleteCamera(int cameraId);
        IEnumerable<Models.Camera> GetCameras();
        int InsertCamera(Models.Camera camera);
        int UpdateCamera(Models.Camera camera);

        /// <summary>
        /// Keyed by the preset's row id; DeleteCamera removes a camera's presets with it.
        /// </summary>
        int DeleteCameraSensor(int cameraSensorId);
        IEnumerable<CameraSensor> GetCameraSensors();
        int InsertCameraSensor(CameraSensor cameraSensor);
        int UpdateCameraSensor(CameraSensor cameraSensor);

        /// <summary>
        /// Unlike the other members, this takes a camera id and returns a single int for that
        /// camera.
        /// </summary>
        int SelectLastPresetIndexQuery(int cameraId);

    }
}
