/*
 * Edits the instrument's date and time over the serial port, reusing the base class's port
 * subscription, Read and Write while replacing how the write text is built and how replies are
 * parsed. The date sits in PortableDateTime and the time of day in the separate Hour, Minute and
 * Second properties, which the write combines. A read is answered by a date reply and a time
 * reply; Processed is raised on the time reply or on a write acknowledgement, never on the date
 * reply.
 */
namespace Module.Portable.ViewModels
{
    using System;
    using System.Linq;
    using Commands;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Transmission;

    /// <summary>
    /// 主机日期视图模型
    /// </summary>
    public class FdtViewModel : HostConfigurationItemViewModel
    {
        #region 属性
        private DateTime portableDateTime;
        /// <summary>
        /// 便携仪器时间
        /// </summary>
        public DateTime PortableDateTime
        {
            get { return this.portableDateTime; }
            set
            {
                this.portableDateTime = value;
                this.RaisePropertyChanged("PortableDateTime");
            }
        }

        private int hour;
        /// <summary>
        /// 小时
        /// </summary>
        public int Hour
        {
            get { return this.hour; }
            set
            {
                this.hour = value;
                this.RaisePropertyChanged("Hour");
            }
        }

        private int minute;
        /// <summary>
        /// 分钟
        /// </summary>
        public int Minute
        {
            get { return this.minute; }
            set
            {
                this.minute = value;
                this.RaisePropertyChanged("Minute");
            }
        }

        private int second;
        /// <summary>
        /// 秒
        /// </summary>
        public int Second
        {
            get { return this.second; }
            set
            {
                this.second = value;
                this.RaisePropertyChanged("Second");
            }
        }
        #endregion

        public FdtViewModel(ISerialPort port)
            : base(port)
        {
            // The command name is fixed here, and the description is looked up with that same
            // name.
            this.CommandName = FdtCommand.Name;
            this.Description = GetDescription(this.CommandName);
            // Until a reply arrives, the date and time fields show the local clock at
            // construction.
            this.PortableDateTime = DateTime.Now;
            this.Hour = this.PortableDateTime.Hour;
            this.Minute = this.PortableDateTime.Minute;
            this.Second = this.PortableDateTime.Second;
        }

        protected override string CreateWriteCommandText()
        {
            // Years before 2000 are clamped to 2000 and sent as offsets from it: 2023-05-07 at
            // 09:04:03 gives 23, 5, 7, 9, 4, 3.
            int[] datetime = new int[]{
                ( this.PortableDateTime.Year < 2000 ? 2000 : this.PortableDateTime.Year )- 2000,
                this.PortableDateTime.Month,
                this.PortableDateTime.Day,
                this.Hour,
                this.Minute,
                this.Second
            };

            // "D2" pads to at least two digits, so the example becomes "23", "05", "07", "09",
            // "04", "03"; a year from 2100 on gives three digits.
            string[] datetimeStrings = datetime.Select(i => i.ToString("D2")).ToArray();

            return this.Command.BuildWrite(datetimeStrings);
        }

        /// <summary>
        /// 获取配置项值
        /// KDT(时间) 特殊处理
        /// </summary>
        /// <param name="output">特征文本</param>
        protected override void ProcessCommandResponse(string output)
        {
            // KDT例外回应日期值
            if (FdtCommand.IsDateResponse(output))
            {
                string[] resultDate = FdtCommand.GetDateString(output);
                
                // 日期
                try
                {
                    // An impossible date, e.g. month 13, throws; the catch logs it with the parsed
                    // strings attached and leaves PortableDateTime unchanged.
                    this.PortableDateTime = new DateTime(Convert.ToInt32(resultDate[0]), Convert.ToInt32(resultDate[1]), Convert.ToInt32(resultDate[2]));
                }
                catch (Exception ex)
                {
                    Logger.Write(new Exception("see inner exception", ex)
                    {
                        Data = { { "dateString", resultDate } }
                    });
                }
            }
            else if (FdtCommand.IsTimeResponse(output))
            {
                string[] resultTime = FdtCommand.GetTime(output);

                // 时间
                this.Hour = Convert.ToInt32(resultTime[0]);
                // Convert.ToInt32 throws on non-numeric parts, and nothing here catches it.
                this.Minute = Convert.ToInt32(resultTime[1]);
                this.Second = Convert.ToInt32(resultTime[2]);

                // Processed is raised here and not after the date reply, so a listener sees both
                // parts only if the date reply arrived first.
                this.RaiseProcessed();
            }
            else if (new FdtCommand().IsWriteResponse(output))
            {
                // A write acknowledgement also raises Processed; a fresh FdtCommand performs the
                // check.
                this.RaiseProcessed();
            }
        }
    }
}
