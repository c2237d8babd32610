/*
 * A plain row linking a camera's preset to a sensor; CameraMediator groups rows onto cameras by
 * CameraId, and alarms find their camera by SensorId.
 */
namespace Module.Camera.Models
{
    /// <summary>
    /// 摄像头预置点，可关联一个气体检测点（SensorId，0为未关联）
    /// </summary>
    public class CameraSensor
    {
        public int Id { get; set; }

        public int CameraId { get; set; }

        public int SensorId { get; set; }

        /// <summary>
        /// 设备上的预置点编号，从1起
        /// </summary>
        public int PresetIndex { get; set; }

        public string PresetName { get; set; }
    }
}
