using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Infrastructure;
using Module.Portable.Commands;

namespace Module.Portable.Models
{
    /// <summary>
    /// 便携式配置文件，属性与xml文档中的结点一致
    /// </summary>
    public class Configuration
    {
        public const string Path = "Resources\\Config\\PortableConfiguration.xml";

        static Configuration()
        {
            try
            {
                Instance = InfUtility.Deserialize<Configuration>(Path);
            }
            catch (Exception e)
            {
                InfUtility.WriteExpLog(e);
            }
        }

        public static Configuration Instance { get; private set; }

        /// <summary>
        /// 浓度单位
        /// </summary>
        [XmlArrayItem("Mapper")]
        public List<Mapper<int, string>> GasUnites { get; set; }

        /// <summary>
        /// Whether the serial number (ASN) may be edited and written.
        /// </summary>
        public bool IsCalrorenOperator { get; set; }

        /// <summary>
        /// Comma-separated channel prefixes; channel k takes the k-th.
        /// </summary>
        public string ChannelPrefixs { get; set; }

        /// <summary>
        /// Appended to the current directory, so it starts with a separator.
        /// </summary>
        public string PortableDBPath { get; set; }

        /// <summary>
        /// The described commands, and the command objects registered at start.
        /// </summary>
        public CommandSettings CommandSettings { get; set; }
    }
}
