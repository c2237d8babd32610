/*
 * Models a gas sensor for data binding. Most settable fields raise PropertyChanged through
 * ModelBase, while the type, id, coordinate and icon-size values are plain properties that change
 * silently. Setting GasName also derives SensorType from it. Two refresh methods rebuild the
 * display values IsStopColor and SensorName from IsStop, Position and SensorNo; no setter calls
 * them, so they must be called explicitly after those inputs change. DiagnoseMessage extends the
 * model with a protocol name, a message type and the raw send and receive text.
 */
using System;
using Gather;
using Infrastructure.Models;
using Infrastructure;
using System.Linq;

namespace Module.Sensor.Models
{
    /// <summary>
    /// None of the setters checks ranges or ordering; for example, a WarnLow above WarnHigh or a
    /// RangeLow above RangeHigh is stored as given.
    /// </summary>
    public class SensorBase : ModelBase, ITarget, IRange
    {
        #region Properties

        /// <summary>
        /// 控制器地址或网络环境ID
        /// </summary>
        public byte ControllerAddress {
            get { return controllerAddress; }
            set { controllerAddress = value; RaisePropertyChanged("ControllerAddress"); }
        } private byte controllerAddress;

        /// <summary>
        /// 传感器地址
        /// </summary>
        public int SensorAddress
        {
            get { return sensorAddress; }
            set { sensorAddress = value; RaisePropertyChanged("SensorAddress"); }
        } private int sensorAddress;

        /// <summary>
        /// 线路号
        /// </summary>
        public byte LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; RaisePropertyChanged("LineNumber"); }
        } private byte lineNumber;

        /// <summary>
        /// 仪器内码（传感器列号）
        /// </summary>
        public int SensorType { get; set; }

        /// <summary>
        /// 仪器标识
        /// </summary>
        public int SensorId { get; set; }

        /// <summary>
        /// 探测器名称
        /// </summary>
        public string SensorName
        {
            get { return sensorName; }
            set { sensorName = value; RaisePropertyChanged("SensorName"); }
        } private string sensorName;

        /// <summary>
        /// 探测器编号
        /// </summary>
        public string SensorNo
        {
            get { return sensorNo; }
            set { sensorNo = value; RaisePropertyChanged("SensorNo"); }
        } private string sensorNo;

        /// <summary>
        /// 位置
        /// </summary>
        public string Position
        {
            get { return position; }
            set { position = value; RaisePropertyChanged("Position"); }
        } private string position;

        /// <summary>
        /// 量程单位
        /// </summary>
        public string GasUnit
        {
            get { return gasUnit; }
            set { gasUnit = value; RaisePropertyChanged("GasUnit"); }
        } private string gasUnit;

        /// <summary>
        /// 检测气体
        /// </summary>
        public string GasName
        {
            get { return gasName; }
            set
            {
                // The field is assigned before parsing. If parsing throws, the new name is already
                // stored, but SensorType keeps its old value and no GasName notification is
                // raised.
                gasName = value;
                // The value must not be null, because Split is called on it directly and would
                // throw a NullReferenceException.
                var array = gasName.Split('_');
                // Exactly two parts make the second part the type code: "CO_5" gives 5, while "CO"
                // and "CO_5_1" fall through to 0. "CO_" and "CO_x" pass a non-number to
                // Convert.ToInt32, which throws a FormatException.
                if (array.Count() == 2)
                {
                    SensorType = Convert.ToInt32(array[1]);
                }
                else
                {
                    SensorType = 0;
                }
                // Raised after SensorType is updated, so GasName handlers already see the derived
                // type.
                RaisePropertyChanged("GasName");
            }
        } private string gasName;

        /// <summary>
        /// 量程起始点
        /// </summary>
        public double RangeLow
        {
            get { return rangeLow; }
            set { rangeLow = value; RaisePropertyChanged("RangeLow"); }
        } private double rangeLow;

        /// <summary>
        /// 量程终止点
        /// </summary>
        public double RangeHigh
        {
            get { return rangeHigh; }
            set { rangeHigh = value; RaisePropertyChanged("RangeHigh"); }
        } private double rangeHigh;

        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// 实际坐标
        /// </summary>
        public double OrgLongitude { get; set; }
        public double OrgLatitude { get; set; }

        /// <summary>
        /// 屏幕坐标
        /// </summary>
        public double OrgViewLongitude { get; set; }
        public double OrgViewLatitude { get; set; }

        /// <summary>
        /// 低报值
        /// </summary>
        public double WarnLow
        {
            get { return warnLow; }
            set { warnLow = value; RaisePropertyChanged("WarnLow"); }
        } private double warnLow;

        /// <summary>
        /// 高报值
        /// </summary>
        public double WarnHigh
        {
            get { return warnHigh; }
            set { warnHigh = value; RaisePropertyChanged("WarnHigh"); }
        } private double warnHigh;

        /// <summary>
        /// 是否停止
        /// </summary>
        public bool IsStop
        {
            get { return isStop; }
            set { isStop = value; RaisePropertyChanged("IsStop"); }
        } private bool isStop;

        /// <summary>
        /// Img背景颜色
        /// </summary>
        public string IsStopColor
        {
            get { return isStopColor; }
            set { isStopColor = value; RaisePropertyChanged("IsStopColor"); }
        } private string isStopColor;

        /// <summary>
        /// 探测器浓度
        /// </summary>
        public double Concentration
        {
            get { return concentration; }
            set { concentration = value; RaisePropertyChanged("Concentration"); }
        } private double concentration;

        /// <summary>
        /// 状态编号
        /// </summary>
        public int StateId
        {
            get { return stateId; }
            set { stateId = value; RaisePropertyChanged("StateId"); }
        } private int stateId;

        /// <summary>
        /// 探测器状态
        /// </summary>
        public string SensorState
        {
            get { return sensorState; }
            set { sensorState = value; RaisePropertyChanged("SensorState"); }
        } private string sensorState;

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime MessageTime
        {
            get { return messageTime; }
            set { messageTime = value; RaisePropertyChanged("MessageTime"); }
        } private DateTime messageTime;

        /// <summary>
        /// 图标路径
        /// </summary>
        public string IconUri
        {
            get { return iconUri; }
            set { iconUri = value; RaisePropertyChanged("IconUri"); }
        } private string iconUri;

        /// <summary>
        /// 背景颜色
        /// </summary>
        public string BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        } private string backgroundColor;

        /// <summary>
        /// 传感器图标宽度
        /// </summary>
        public double SensorIconWidth { get; set; }

        /// <summary>
        /// 传感器图标高度
        /// </summary>
        public double SensorIconHeight { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// Must be called after IsStop changes, because the IsStop setter does not update
        /// IsStopColor. It picks one of two fixed ARGB hex strings and raises the IsStopColor
        /// notification through that property's setter.
        /// </summary>
        public void RefreshStopColor()
        {
            this.IsStopColor = this.IsStop ? "#FFEB4242" : "#FF4A4A4A";
        }

        /// <summary>
        /// Must be rerun whenever Position or SensorNo changes. Example: Position "Pump room" with
        /// SensorNo "12" gives "Pump room(12)", and a null or empty Position gives just "12". A
        /// Position made only of spaces is not treated as empty.
        /// </summary>
        public void RefreshSensorName()
        {
            if (Position == null || Position.Equals(""))
            {
                SensorName = SensorNo;
                return;
            }
            SensorName = string.Format("{0}({1})", Position, SensorNo);
        }
        #endregion
    }
    /// <summary>
    /// Adds the raw protocol exchange text to the sensor fields. These four properties are plain
    /// auto-properties and raise no change notifications.
    /// </summary>
    public class DiagnoseMessage : SensorBase
    {
        public string ProtocolName { get; set; }
        public string MessageType { get; set; }
        public string SendMsgData { get; set; }
        public string ReceiveMsgData { get; set; }
    }
}
