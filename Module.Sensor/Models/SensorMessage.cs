using Gather;
using DevExpress.Xpf.Charts;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 变送器实时消息
    /// </summary>
    public class SensorMessage : SensorBase
    {
        /// <summary>
        /// 区域ID
        /// </summary>
        public int AreaId { get; set; }
        
        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName { get; set; }
    }
    

}
