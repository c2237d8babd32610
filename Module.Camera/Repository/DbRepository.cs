/*
 * Reads and writes cameras, grid cells, presets and detection points using SQL text and
 * property-to-column maps held by the shared Configuration instance. Reads go through a Selector
 * built with the matching map. Updates and inserts pass the item, its map and the configured
 * parameter prefix to NonQueryExecuter. Deletes pass only the id. Every insert goes through one
 * helper that follows the insert with a separate last-id query.
 */
using System.Collections.Generic;
using DbAccess;
using Infrastructure.Event;
using Module.Camera.Models;

namespace Module.Camera.Repository
{
    /// <summary>
    /// 摄像头、视频格子与预置点的数据库操作，语句与列映射取自Configuration；新增返回新Id，失败为0
    /// </summary>
    public class DbRepository : IRepository
    {
        /// <summary>
        /// Every query string and map comes from this instance, so the repository holds no SQL of
        /// its own.
        /// </summary>
        private readonly Configuration config;

        public DbRepository()
        {
            config = Configuration.Instance;
        }

        #region 视频格子
        public int DeleteCameraGridView(int cameraGridViewId)
        {
            // Deletes by id alone, with no prefix or map, and returns the executer's count.
            return NonQueryExecuter.Execute(config.DeleteCameraGridViewQuery, cameraGridViewId);
        }

        public IEnumerable<CameraGridView> GetCameraGridViews()
        {
            return new Selector<CameraGridView>(config.CameraGridViewMaps).Execute(config.SelectCameraGridViewQuery);
        }

        public int InsertCameraGridView(CameraGridView cameraGridView)
        {
            return Insert(config.InsertCameraGridViewQuery, cameraGridView, config.CameraGridViewMaps, config.SelectLastCameraGridViewIdQuery);
        }

        public int UpdateCameraGridView(CameraGridView cameraGridView)
        {
            // The configured maps decide which properties become parameters of the update
            // statement.
            return NonQueryExecuter.Execute(config.UpdateCameraGridViewQuery, config.DataBaseParameterPrefix, cameraGridView, config.CameraGridViewMaps);
        }
        #endregion

        #region 摄像头
        /// <summary>
        /// 删除摄像头及其预置点
        /// </summary>
        public int DeleteCamera(int cameraId)
        {
            // The camera's presets are deleted first. The count from this call is discarded, so
            // the return value reflects only the camera row.
            NonQueryExecuter.Execute(config.DeleteCameraSensorByCameraQuery, cameraId);
            return NonQueryExecuter.Execute(config.DeleteCameraQuery, cameraId);
        }

        public IEnumerable<Models.Camera> GetCameras()
        {
            return new Selector<Models.Camera>(config.CameraMaps).Execute(config.SelectCameraQuery);
        }

        public int InsertCamera(Models.Camera camera)
        {
            return Insert(config.InsertCameraQuery, camera, config.CameraMaps, config.SelectLastCameraIdQuery);
        }

        public int UpdateCamera(Models.Camera camera)
        {
            return NonQueryExecuter.Execute(config.UpdateCameraQuery, config.DataBaseParameterPrefix, camera, config.CameraMaps);
        }
        #endregion

        #region 预置点
        public int DeleteCameraSensor(int cameraSensorId)
        {
            return NonQueryExecuter.Execute(config.DeleteCameraSensorQuery, cameraSensorId);
        }

        public IEnumerable<CameraSensor> GetCameraSensors()
        {
            return new Selector<CameraSensor>(config.CameraSensorMaps).Execute(config.SelectCameraSensorQuery);
        }

        public int InsertCameraSensor(CameraSensor cameraSensor)
        {
            return Insert(config.InsertCameraSensorQuery, cameraSensor, config.CameraSensorMaps, config.SelectLastCameraSensorIdQuery);
        }

        public int UpdateCameraSensor(CameraSensor cameraSensor)
        {
            return NonQueryExecuter.Execute(config.UpdateCameraSensorQuery, config.DataBaseParameterPrefix, cameraSensor, config.CameraSensorMaps);
        }

        /// <summary>
        /// 摄像头最大的预置点编号，无预置点时为0
        /// </summary>
        public int SelectLastPresetIndexQuery(int cameraId)
        {
            // The camera id is the only parameter. The caller adds one to the result to get the
            // next preset index.
            return ScalarExecuter.Execute<int>(config.SelectLastPresetIndexQuery, cameraId);
        }
        #endregion

        /// <summary>
        /// 数据库中的气体检测点（供预置点关联）
        /// </summary>
        public IEnumerable<SensorModel> GetSensors()
        {
            return new Selector<SensorModel>(config.SensorMaps).Execute(config.SelectSensorQuery);
        }

        /// <summary>
        /// 插入一行，成功时返回新Id，否则为0
        /// </summary>
        private int Insert(string sql, object item, IEnumerable<PropertyColumnMap> maps, string lastIdSql)
        {
            // line is the affected row count of the insert.
            int line = NonQueryExecuter.Execute(sql, config.DataBaseParameterPrefix, item, maps);
            // Only exactly one affected row triggers the last-id query. For example, 1 row returns
            // the queried id, while 0 rows returns 0 without a second query.
            return line == 1 ? ScalarExecuter.Execute<int>(lastIdSql) : 0;
        }
    }
}
