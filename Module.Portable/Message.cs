using System;
using System.Collections.Generic;
using System.Globalization;
using Module.Portable.Commands;
using Module.Portable.Models;

namespace Module.Portable
{
    /// <summary>
    /// One stored record of a portable instrument. After "uprecord" the instrument sends, per
    /// channel, a header "head,&lt;channel&gt;,&lt;gas&gt;,&lt;unit&gt;,end." followed by its records
    /// "record,&lt;channel&gt;,&lt;concentration&gt;,&lt;yyyy-MM-dd HH:mm:ss&gt;,&lt;stateId&gt;,end.".
    /// </summary>
    public class Message
    {
        private const string HeaderName = "head";

        private const string RecordName = "record";

        /// <summary>
        /// 出厂编号 (ASN)
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string BNA { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public string BUS { get; set; }

        public int Channel { get; set; }

        public string Gas { get; set; }

        public string Unit { get; set; }

        public double Concentration { get; set; }

        public DateTime Time { get; set; }

        public int StateId { get; set; }

        /// <summary>
        /// 状态名称
        /// </summary>
        public string State { get; set; }

        public static bool IsHeader(string text)
        {
            return Command.IsReply(text, HeaderName);
        }

        public static bool IsRecored(string text)
        {
            return Command.IsReply(text, RecordName);
        }

        public static Message ParseHeader(string text)
        {
            string[] fields = text.Split(',');
            return new Message()
            {
                Channel = int.Parse(fields[1], CultureInfo.InvariantCulture),
                Gas = fields[2],
                Unit = fields[3]
            };
        }

        public static Message ParseRecord(string text)
        {
            string[] fields = text.Split(',');
            return new Message()
            {
                Channel = int.Parse(fields[1], CultureInfo.InvariantCulture),
                Concentration = double.Parse(fields[2], CultureInfo.InvariantCulture),
                Time = DateTime.Parse(fields[3], CultureInfo.InvariantCulture),
                StateId = int.Parse(fields[4], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// The channel, gas and unit of the header with the reading of the record.
        /// </summary>
        public static Message Merge(Message header, Message record)
        {
            return new Message()
            {
                Channel = header.Channel,
                Gas = header.Gas,
                Unit = header.Unit,
                Concentration = record.Concentration,
                Time = record.Time,
                StateId = record.StateId
            };
        }

        /// <summary>
        /// The column titles of an export, in the order of GetExportPropertyNames and of the grids.
        /// </summary>
        public static IEnumerable<string> GetExportTitles()
        {
            PortableLang lang = PortableLang.Instance;
            return new[]
            {
                lang.SerialNumberLabel, lang.OperatorLabel, lang.LocationLabel, lang.ChannelLabel, lang.GasLabel,
                lang.ValueLabel, lang.UnitLabel, lang.AlarmLabel, lang.DateLabel
            };
        }

        public static IEnumerable<string> GetExportPropertyNames()
        {
            return new[] { "SerialNumber", "BNA", "BUS", "Channel", "Gas", "Concentration", "Unit", "StateId", "Time" };
        }    }
}
