/*
 * Holds one gas-detector channel's settings as bindable string properties and moves them over the
 * serial port as prefixed two-letter commands. BuildCommandActions must be called first with the
 * channel prefix: it creates one Command per setting, registers them in the shared
 * CommandSettings, and fills three maps keyed by command. The read map holds handlers that store
 * replies, and the user and admin maps supply the values to send. Read queries every command, and
 * port_DataReceived routes each reply text to the handlers whose command recognizes it. The digit
 * field is set only from the SC reply and decides whether numeric values are divided by ten on
 * read and multiplied by ten on write; UserWrite sends three flow values after a range check,
 * while AdminWrite sends a channel header and then every admin value once CheckData passes.
 */
namespace Module.Portable.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Commands;
    using Infrastructure;
    using CommonServiceLocator;
    using Transmission;

    /// <summary>
    /// 通道配置项视图模型
    /// </summary>
    public class ChannelConfigurationItemViewModel : PortableViewModelBase
    {
        #region 属性 && 字段

        /// <summary>
        /// Selected unit entry; its Value string is what AdminWrite sends for UN. It starts as the
        /// first configured unit and is matched again whenever a UN reply arrives, becoming null
        /// when no configured unit has that text.
        /// </summary>
        private Mapper<int, string> gasUnit;
        /// <summary>
        /// 气体单位
        /// </summary>
        public Mapper<int, string> GasUnit
        {
            get { return this.gasUnit; }
            set
            {
                this.gasUnit = value;
                this.RaisePropertyChanged("GasUnit");
            }
        }

        private bool isOpen;
        /// <summary>
        /// 是否开启
        /// </summary>
        public bool IsOpen
        {
            get { return this.isOpen; }
            set
            {
                this.isOpen = value;
                this.RaisePropertyChanged("IsOpen");
            }
        }

        private bool isClose;
        /// <summary>
        /// 是否关闭
        /// </summary>
        public bool IsClose
        {
            get { return this.isClose; }
            set
            {
                this.isClose = value;
                this.RaisePropertyChanged("IsClose");
            }
        }

        private int channelId;
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelId
        {
            get {
                return this.channelId;
            }
            set
            {
                this.channelId = value;
                this.RaisePropertyChanged("ChannelId");
            }
        }

        private string uN;
        /// <summary>
        /// 浓度单位
        /// </summary>
        public string UN
        {
            get { return this.uN; }
            set
            {
                this.uN = value;
                this.RaisePropertyChanged("UN");
            }
        }

        private string sC;
        /// <summary>
        /// 报警形态
        /// </summary>
        public string SC
        {
            get { return this.sC; }
            set
            {
                this.sC = value;
                this.RaisePropertyChanged("SC");
            }
        }

        private string lA;
        /// <summary>
        /// 采样流量
        /// </summary>
        public string LA
        {
            get { return this.lA; }
            set
            {
                this.lA = value;
                this.RaisePropertyChanged("LA");
            }
        }

        private string hA;
        /// <summary>
        /// 扩散流量
        /// </summary>
        public string HA
        {
            get { return this.hA; }
            set
            {
                this.hA = value;
                this.RaisePropertyChanged("HA");
            }
        }

        private string dE;
        /// <summary>
        /// 吸收流量
        /// </summary>
        public string DE
        {
            get { return this.dE; }
            set
            {
                this.dE = value;
                this.RaisePropertyChanged("DE");
            }
        }

        private string nA;
        /// <summary>
        /// 气体名称
        /// </summary>
        public string NA
        {
            get { return this.nA; }
            set
            {
                this.nA = value;
                this.RaisePropertyChanged("NA");
            }
        }

        private string sT;
        /// <summary>
        /// 全量程
        /// </summary>
        public string ST
        {
            get { return this.sT; }
            set
            {
                this.sT = value;
                this.RaisePropertyChanged("ST");
            }
        }

        private string tW;
        /// <summary>
        /// 传感器量程
        /// </summary>
        public string TW
        {
            get { return this.tW; }
            set
            {
                this.tW = value;
                this.RaisePropertyChanged("TW");
            }
        }

        private string hH;
        /// <summary>
        /// 高高报警值
        /// </summary>
        public string HH
        {
            get { return this.hH; }
            set
            {
                this.hH = value;
                this.RaisePropertyChanged("HH");
            }
        }

        private string hL;
        /// <summary>
        /// 高低报警值
        /// </summary>
        public string HL
        {
            get { return this.hL; }
            set
            {
                this.hL = value;
                this.RaisePropertyChanged("HL");
            }
        }

        private string lH;
        /// <summary>
        /// 低高报警值
        /// </summary>
        public string LH
        {
            get { return this.lH; }
            set
            {
                this.lH = value;
                this.RaisePropertyChanged("LH");
            }
        }

        private string lL;
        /// <summary>
        /// 低低报警值
        /// </summary>
        public string LL
        {
            get { return this.lL; }
            set
            {
                this.lL = value;
                this.RaisePropertyChanged("LL");
            }
        }

        private string zA;
        /// <summary>
        /// 窄报警脚
        /// </summary>
        public string ZA
        {
            get { return this.zA; }
            set
            {
                this.zA = value;
                this.RaisePropertyChanged("ZA");
            }
        }

        private string zH;
        /// <summary>
        /// 窄高上限
        /// </summary>
        public string ZH
        {
            get { return this.zH; }
            set
            {
                this.zH = value;
                this.RaisePropertyChanged("ZH");
            }
        }

        private string zL;
        /// <summary>
        /// 窄低上限
        /// </summary>
        public string ZL
        {
            get { return this.zL; }
            set
            {
                this.zL = value;
                this.RaisePropertyChanged("ZL");
            }
        }

        private string dD;
        /// <summary>
        /// 高定度
        /// </summary>
        public string DD
        {
            get { return this.dD; }
            set
            {
                this.dD = value;
                this.RaisePropertyChanged("DD");
            }
        }

        private string dH;
        /// <summary>
        /// 高定度上限
        /// </summary>
        public string DH
        {
            get { return this.dH; }
            set
            {
                this.dH = value;
                this.RaisePropertyChanged("DH");
            }
        }

        private string dL;
        /// <summary>
        /// 低定度上限
        /// </summary>
        public string DL
        {
            get { return this.dL; }
            set
            {
                this.dL = value;
                this.RaisePropertyChanged("DL");
            }
        }

        private string dA;
        /// <summary>
        /// 定度脚值
        /// </summary>
        public string DA
        {
            get { return this.dA; }
            set
            {
                this.dA = value;
                this.RaisePropertyChanged("DA");
            }
        }

        private string aI;
        /// <summary>
        /// 定度前AD值
        /// </summary>
        public string AI
        {
            get { return this.aI; }
            set
            {
                this.aI = value;
                this.RaisePropertyChanged("AI");
            }
        }

        private string aO;
        /// <summary>
        /// 定度后AD值
        /// </summary>
        public string AO
        {
            get { return this.aO; }
            set
            {
                this.aO = value;
                this.RaisePropertyChanged("AO");
            }
        }

        private string rA;
        /// <summary>
        /// 测量范围
        /// </summary>
        public string RA
        {
            get { return this.rA; }
            set
            {
                this.rA = value;
                this.RaisePropertyChanged("RA");
            }
        }

        private string zM;
        /// <summary>
        /// 校准系数
        /// </summary>
        public string ZM
        {
            get { return this.zM; }
            set
            {
                this.zM = value;
                this.RaisePropertyChanged("ZM");
            }
        }

        private string sH;
        /// <summary>
        /// 常规报警值
        /// </summary>
        public string SH
        {
            get { return this.sH; }
            set
            {
                this.sH = value;
                this.RaisePropertyChanged("SH");
            }
        }

        private string tY;
        /// <summary>
        /// 气体类型
        /// </summary>
        public string TY
        {
            get { return this.tY; }
            set
            {
                this.tY = value;
                this.RaisePropertyChanged("TY");
            }
        }

        /// <summary>
        /// Decimal flag taken from the low two bits of the SC reply, so it is 0 to 3; while it is
        /// above zero the device holds scaled settings as ten times the shown value. It starts at
        /// 0, so replies handled before any SC reply are stored unscaled.
        /// </summary>
        private int digit { get; set; }

        /// <summary>
        /// 串口
        /// </summary>
        private ISerialPort port;

        /// <summary>
        /// 读取命令处理
        /// </summary>
        private Dictionary<Command, Action<string>> commandReadActions;

        /// <summary>
        /// 用户写入命令
        /// </summary>
        private Dictionary<Command, Func<string>> commandUserWriteActions;

        /// <summary>
        /// 管理员写入命令
        /// </summary>
        private Dictionary<Command, Func<string>> commandAdminWriteActions;
        #endregion

        #region 视图模型构造器
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelConfigurationItemViewModel" /> class.
        /// </summary>
        public ChannelConfigurationItemViewModel()
        {
            // The port is resolved from the service locator, not passed in, so each instance uses
            // whatever ISerialPort the container returns.
            this.port = ServiceLocator.Current.GetInstance<ISerialPort>();
            // Every line received on the port reaches port_DataReceived, which walks
            // commandReadActions; BuildCommandActions must therefore run before the device starts
            // replying.
            this.port.DataReceived += this.port_DataReceived;
            // Defaults the unit to the first configured entry, or null if the list is empty, until
            // a UN reply selects the matching one.
            this.GasUnit = PortableConfig.GasUnites.FirstOrDefault();
        }
        #endregion

        /// <summary>
        /// Creates the channel's commands by appending each two-letter code to channelPrefix, e.g.
        /// prefix "KZ01" gives "KZ01SC", and wires them to properties. Calling it again replaces
        /// all three maps and registers the new commands once more under the same keys.
        /// </summary>
        public void BuildCommandActions(string channelPrefix)
        {
            // KZ01SC 报警方式
            string commandName = channelPrefix + "SC";
            Command commandSC = new Command(commandName);

            // 01NA 气体名称
            commandName = channelPrefix + "NA";
            Command commandNA = new Command(commandName);

            // 01LA 采样流量
            commandName = channelPrefix + "LA";
            Command commandLA = new Command(commandName);

            // 01HA 扩散流量
            commandName = channelPrefix + "HA";
            Command commandHA = new Command(commandName);

            // 01DE 吸收流量
            commandName = channelPrefix + "DE";
            Command commandDE = new Command(commandName);

            // 01ST 全量程K06ST11000[lf]
            commandName = channelPrefix + "ST";
            Command commandST = new Command(commandName);

            // 01TW 传感器量程
            commandName = channelPrefix + "TW";
            Command commandTW = new Command(commandName);

            // 01HH 高高报警值
            commandName = channelPrefix + "HH";
            Command commandHH = new Command(commandName);

            // 01HL 高低报警值
            commandName = channelPrefix + "HL";
            Command commandHL = new Command(commandName);

            // 01LH 低高报警值
            commandName = channelPrefix + "LH";
            Command commandLH = new Command(commandName);

            // 01LL 低低报警值
            commandName = channelPrefix + "LL";
            Command commandLL = new Command(commandName);

            // 01ZA 窄报警脚
            commandName = channelPrefix + "ZA";
            Command commandZA = new Command(commandName);

            // 01ZH 窄高上限
            commandName = channelPrefix + "ZH";
            Command commandZH = new Command(commandName);

            // 01ZL 窄低上限
            commandName = channelPrefix + "ZL";
            Command commandZL = new Command(commandName);

            // 01DD 高定度
            commandName = channelPrefix + "DD";
            Command commandDD = new Command(commandName);

            // 01DH 高定度上限
            commandName = channelPrefix + "DH";
            Command commandDH = new Command(commandName);

            // 01DL 低定度上限
            commandName = channelPrefix + "DL";
            Command commandDL = new Command(commandName);

            // 01DA 定度脚值
            commandName = channelPrefix + "DA";
            Command commandDA = new Command(commandName);

            // 01AI 定度前AD
            commandName = channelPrefix + "AI";
            Command commandAI = new Command(commandName);

            // 01AO 定度后AD
            commandName = channelPrefix + "AO";
            Command commandAO = new Command(commandName);

            // 01RA 测量范围
            commandName = channelPrefix + "RA";
            Command commandRA = new Command(commandName);

            // 01ZM 校准系数
            commandName = channelPrefix + "ZM";
            Command commandZM = new Command(commandName);

            // 01SH 常规报警
            commandName = channelPrefix + "SH";
            Command commandSH = new Command(commandName);

            // 01TY 气体类型
            commandName = channelPrefix + "TY";
            Command commandTY = new Command(commandName);

            // 01UN 浓度单位
            commandName = channelPrefix + "UN";
            Command commandUN = new Command(commandName);

            // Each registration key is the same string its command was built from, so a channel's
            // command is found in the shared settings by prefix plus code; the calls are chained
            // on Register's return value.
            CommandSettings settings = ServiceLocator.Current.GetInstance<CommandSettings>();
            settings.Register(channelPrefix + "SC", commandSC)
                .Register(channelPrefix + "NA", commandNA)
                .Register(channelPrefix + "LA", commandLA)
                .Register(channelPrefix + "HA", commandHA)
                .Register(channelPrefix + "DE", commandDE)
                .Register(channelPrefix + "ST", commandST)
                .Register(channelPrefix + "TW", commandTW)
                .Register(channelPrefix + "HH", commandHH)
                .Register(channelPrefix + "HL", commandHL)
                .Register(channelPrefix + "LH", commandLH)
                .Register(channelPrefix + "LL", commandLL)
                .Register(channelPrefix + "ZA", commandZA)
                .Register(channelPrefix + "ZH", commandZH)
                .Register(channelPrefix + "ZL", commandZL)
                .Register(channelPrefix + "DD", commandDD)
                .Register(channelPrefix + "DH", commandDH)
                .Register(channelPrefix + "DL", commandDL)
                .Register(channelPrefix + "DA", commandDA)
                .Register(channelPrefix + "AI", commandAI)
                .Register(channelPrefix + "AO", commandAO)
                .Register(channelPrefix + "RA", commandRA)
                .Register(channelPrefix + "ZM", commandZM)
                .Register(channelPrefix + "SH", commandSH)
                .Register(channelPrefix + "TY", commandTY)
                .Register(channelPrefix + "UN", commandUN);

            // Read handlers keyed by command. The SC entry is added first and, with Dictionary's
            // usual insertion-order enumeration when nothing is removed, is queried first by Read.
            // The scaled handlers depend on digit, which only the SC reply sets, so values handled
            // before that reply are stored unscaled.
            this.commandReadActions = new Dictionary<Command, Action<string>>
            {
                // 报警方式
                { commandSC, (val) =>
                    {
                        // The raw SC text is kept as received so AdminWrite can send it back
                        // unchanged, digit bits included.
                        this.SC = val;
                        // short.Parse throws on text that is not a 16-bit integer, e.g. "70000" or
                        // an empty reply; SC is then already updated but digit keeps its previous
                        // value.
                        short scValue = short.Parse(val);
                        // BitConverter returns bytes in machine order; on a little-endian host
                        // element 0 is the low byte, e.g. 258 (0x0102) gives bytes 2, 1 and
                        // element 0 is 2.
                        byte lowByte = BitConverter.GetBytes(scValue)[0];// low byte
                        // Masking with 3 keeps 0 to 3: 258 gives 2 & 3 = 2, 4 gives 0, and -1
                        // (0xFFFF) gives 255 & 3 = 3. Any non-zero result turns on divide-by-ten
                        // scaling.
                        this.digit = lowByte & 3; // 取低两位
                    } },

                // 气体名称
                { commandNA, (val) =>
                    {
                        // Drops a trailing "end." marker in any letter case, e.g. "CH4END."
                        // becomes "CH4"; null, empty or unmarked text is stored as received.
                        this.NA = !string.IsNullOrEmpty(val) && val.EndsWith("end.", StringComparison.InvariantCultureIgnoreCase)
                            ? val.Substring(0, val.Length - "end.".Length)
                            : val;
                    } },

                // 采样流量
                { commandLA, (val) =>
                    {
                        // With digit above zero the reply "125" is parsed to 125 and stored as
                        // "12.5"; with digit 0 the same reply is kept as "125". Every scaled
                        // handler below repeats this pattern.
                        if (this.digit > 0)
                        {
                            // double.Parse uses the current culture and throws on empty or
                            // non-numeric text; nothing in this handler catches it.
                            double dVal = double.Parse(val);
                            // The "0.0" format always keeps exactly one decimal, so 120 becomes
                            // "12.0" and 5 becomes "0.5".
                            this.LA = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            // Unscaled values keep the reply text exactly, with no numeric
                            // normalisation.
                            this.LA = val;
                        }
                    } },

                // 扩散流量
                { commandHA, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.HA = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.HA = val;
                        }
                    } },

                // 吸收流量
                { commandDE, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.DE = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.DE = val;
                        }
                    } },

                // 全量程
                { commandST, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.ST = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.ST = val;
                        }
                    } },

                // 传感器量程
                { commandTW, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.TW = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.TW = val;
                        }
                    } },

                // 高高报警值
                { commandHH, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.HH = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.HH = val;
                        }
                    } },

                // 高低报警值
                { commandHL, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.HL = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.HL = val;
                        }
                    } },

                // 低高报警值
                { commandLH, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.LH = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.LH = val;
                        }
                    } },

                // 低低报警值
                { commandLL, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.LL = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.LL = val;
                        }
                    } },

                // 窄报警脚
                { commandZA, (val) => { this.ZA = val; } },

                // 窄高上限
                { commandZH, (val) => { this.ZH = val; } },

                // 窄低上限
                { commandZL, (val) => { this.ZL = val; } },

                // 高定度
                { commandDD, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.DD = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.DD = val;
                        }
                    } },

                // 高定度上限
                { commandDH, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.DH = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.DH = val;
                        }
                    } },

                // 低定度上限
                { commandDL, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.DL = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.DL = val;
                        }
                    } },

                // 定度脚值
                { commandDA, (val) => { this.DA = val; } },

                // 定度前AD
                { commandAI, (val) => { this.AI = val; } },

                // 定度后AD
                { commandAO, (val) => { this.AO = val; } },

                // 测量范围
                { commandRA, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.RA = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.RA = val;
                        }
                    } },

                // 校准系数
                { commandZM, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.ZM = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.ZM = val;
                        }
                    } },

                // 常规报警
                { commandSH, (val) =>
                    {
                        if (this.digit > 0)
                        {
                            double dVal = double.Parse(val);
                            this.SH = (dVal / 10.0).ToString("0.0");
                        }
                        else
                        {
                            this.SH = val;
                        }
                    } },

                // 气体类型
                { commandTY, (val) => { this.TY = val; } },

                // 浓度单位
                { commandUN, (val) =>
                    {
                        this.UN = !string.IsNullOrEmpty(val) && val.EndsWith("end.", StringComparison.InvariantCultureIgnoreCase)
                            ? val.Substring(0, val.Length - "end.".Length)
                            : val;
                        // Matches the stripped text against the configured units with exact,
                        // case-sensitive string equality; no match sets GasUnit to null.
                        this.GasUnit = PortableConfig.GasUnites.FirstOrDefault(v => v.Value.Equals(UN));
                    } },
            };

            // Values an ordinary user may send: the three flow settings. Each is read through its
            // property at send time, so edits made after Read are what gets written.
            this.commandUserWriteActions = new Dictionary<Command, Func<string>>
            {
                // 采样流量
                { commandLA, () => this.LA },

                // 扩散流量
                { commandHA, () => this.HA },

                // 吸收流量
                { commandDE, () => this.DE }
            };

            // Values an administrator may send: every setting that has a read handler except NA.
            // AdminWrite decides per entry whether the value is scaled or sent as text.
            this.commandAdminWriteActions = new Dictionary<Command, Func<string>>
            {
                // 采样流量
                { commandLA, () => this.LA },

                // 扩散流量
                { commandHA, () => this.HA },

                // 吸收流量
                { commandDE, () => this.DE },

                // 报警方式
                { commandSC, () => this.SC },

                // 全量程
                { commandST, () => this.ST },

                // 传感器量程
                { commandTW, () => this.TW },

                // 高高报警值
                { commandHH, () => this.HH },

                // 高低报警值
                { commandHL, () => this.HL },

                // 低高报警值
                { commandLH, () => this.LH },

                // 低低报警值
                { commandLL, () => this.LL },

                // 窄报警脚
                { commandZA, ()=> this.ZA },

                // 窄高上限
                { commandZH, () => this.ZH },

                // 窄低上限
                { commandZL, () => this.ZL },

                // 高定度
                { commandDD, () => this.DD },

                // 高定度上限
                { commandDH, () => this.DH },

                // 低定度上限
                { commandDL, () => this.DL },

                // 定度脚值
                { commandDA, ()=> this.DA },

                // 定度前AD
                { commandAI, () => this.AI },

                // 定度后AD
                { commandAO, () => this.AO },

                // 测量范围
                { commandRA, () => this.RA },

                // 校准系数
                { commandZM, () => this.ZM },

                // 常规报警
                { commandSH, () => this.SH },

                // 气体类型
                { commandTY, () => this.TY },

                // 浓度单位
                { commandUN, () => this.UN },
            };
        }

        /// <summary>
        /// Tries every read handler against each received line, so one line updates several
        /// properties if more than one command recognizes it; a line no command recognizes changes
        /// nothing.
        /// </summary>
        private void port_DataReceived(object sender, ReceivedEventArgs e)
        {
            foreach (KeyValuePair<Command, Action<string>> action in this.commandReadActions)
            {
                Command command = action.Key;
                if (command.IsReadResponse(e.Text))
                {
                    string extraction = command.Extract(e.Text);
                    // The handler runs synchronously on whatever thread raises DataReceived, so
                    // the property-change notifications it triggers come from that thread as well.
                    action.Value(extraction);
                }
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Read()
        {
            // Sends one read query per command in map order and returns without waiting; values
            // arrive later through port_DataReceived as the device answers.
            foreach (KeyValuePair<Command, Action<string>> action in this.commandReadActions)
            {
                Command command = action.Key;
                string readText = command.BuildRead();
                port.WriteLine(readText);
            }
        }

        /// <summary>
        /// 用户写入
        /// </summary>
        public void UserWrite()
        {
            // 验证报警值
            double lowestCheck = double.Parse(LA);
            // Both flow values are parsed before anything is sent, so a non-numeric LA or HA
            // throws here and no write goes out.
            double highestCheck = double.Parse(HA);

            // HA equal to LA passes; only HA strictly below LA stops the write, e.g. LA 5 with HA
            // 4.5 shows the prompt and sends nothing.
            if (highestCheck < lowestCheck)
            {
                this.ShowPrompt(LangConfig.HighAlarmLabel + LangConfig.NotLessThanLabel + LangConfig.LowAlarmLabel);
                return;
            }

            // Each user value is converted back to device units and sent as its own line, in map
            // order.
            foreach (KeyValuePair<Command, Func<string>> func in this.commandUserWriteActions)
            {
                Command command = func.Key;
                string commandData = func.Value();
                // Each value is parsed again here, so non-numeric DE text throws after LA and HA
                // may already have been written.
                double dValue = double.Parse(commandData);

                if (this.digit > 0)
                {
                    // Reverses the divide-by-ten done on read: a shown "12.5" goes out as 125.
                    dValue *= 10.0;
                }

                // ToString() uses the current culture's default format, so a whole result such as
                // 125 is sent as "125" with no decimal part.
                string writeText = command.BuildWrite(dValue.ToString());
                port.WriteLine(writeText);
            }

            // The prompt appears as soon as the writes are issued; no acknowledgement is awaited
            // here.
            this.ShowPrompt(this.InfLang.ProcessingLabel);
        }

        /// <summary>
        /// 管理员写入
        /// </summary>
        public void AdminWrite(byte channelByte)
        {
            // Nothing is sent unless every range check passes; CheckData itself shows the prompt
            // for the first failing pair.
            if (this.CheckData())
            {
                // Write,BGK,通道,end.按同样方式写入所有数据，所有项目写入都要这样发送

                port.WriteLine("write,BGK," + channelByte + ",end.");
                // The header above writes channelByte in decimal, e.g. 1 gives "write,BGK,1,end.";
                // each admin entry then follows as its own line in map order.
                foreach (var func in this.commandAdminWriteActions)
                {
                    // Numeric settings are picked by substring match on the full command name,
                    // channel prefix included. With a prefix containing none of these codes, SC,
                    // ZA, ZH, ZL, DA, AI, AO, TY and UN fall through and are sent as the text
                    // held.
                    if (func.Key._commandName.Contains("ST") ||
                        func.Key._commandName.Contains("TW") ||
                        func.Key._commandName.Contains("HH") ||
                        func.Key._commandName.Contains("HL") ||
                        func.Key._commandName.Contains("LH") ||
                        func.Key._commandName.Contains("LL") ||
                        func.Key._commandName.Contains("DD") ||
                        func.Key._commandName.Contains("DH") ||
                        func.Key._commandName.Contains("DL") ||
                        func.Key._commandName.Contains("RA") ||
                        func.Key._commandName.Contains("ZM") ||
                        func.Key._commandName.Contains("SH") ||
                        func.Key._commandName.Contains("LA") ||
                        func.Key._commandName.Contains("HA") ||
                        func.Key._commandName.Contains("DE")
                        )
                    {
                        string data = func.Value();

                        // CheckData parses only some fields; ST, TW, DE, DD, RA, ZM and SH are
                        // first parsed here, so bad text in one of them throws after the header
                        // and earlier entries have already gone out.
                        double dData = double.Parse(data);
                        if (this.digit > 0)
                        {
                            dData *= 10.0;
                        }
                        // Same scaling as UserWrite: a shown "12.5" goes out as 125 when digit is
                        // above zero and as 12.5 when it is 0.
                        port.WriteLine(func.Key.BuildWrite(dData.ToString()));
                        continue;
                    }

                    // 强制发送
                    if (func.Key._commandName.Contains("UN") && this.GasUnit != null)
                    {
                        // UN is taken from the selected GasUnit before sending, so the chosen unit
                        // replaces the text read from the instrument. With no unit selected (the
                        // instrument's unit is not in the list), the text read is sent back as is.
                        this.UN = this.GasUnit.Value;
                    }

                    // Entries that fall through send their property text directly; for UN the
                    // getter runs after the assignment above, so the selected unit's text is what
                    // goes out.
                    port.WriteLine(func.Key.BuildWrite(func.Value()));
                }

                // Shown once every line has been issued; whether the device accepted them is not
                // tracked here.
                this.ShowPrompt(this.InfLang.ProcessingLabel);
            }
        }

        /// <summary>
        /// 写入之前验证
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // 验证报警值
            double la = double.Parse(LA);
            // Checks run in a fixed order and stop at the first failure: flows, high alarm pair,
            // low alarm pair, calibration limits, then AD values. Both sides of each pair are
            // shown values at the same scale, so digit never changes the outcome.
            double ha = double.Parse(HA);
            // Same rule as UserWrite: only HA strictly below LA fails, so equal values pass.
            if (ha < la)
            {
                this.ShowPrompt(LangConfig.HighAlarmLabel + LangConfig.NotLessThanLabel + LangConfig.LowAlarmLabel);
                return false;
            }

            // 高高 高低 低高 低低
            double hh = double.Parse(HH);
            double hl = double.Parse(HL);
            // e.g. HH 50 with HL 60 fails, while HH 60 with HL 60 passes.
            if (hh < hl)
            {
                this.ShowPrompt(LangConfig.HighAlarmMaxLabel + LangConfig.NotLessThanLabel + LangConfig.HighAlarmMinLabel);
                return false;
            }

            double lh = double.Parse(LH);
            double ll = double.Parse(LL);
            // LH must be at least LL; equal values pass.
            if (lh < ll)
            {
                this.ShowPrompt(LangConfig.LowAlarmMaxLabel + LangConfig.NotLessThanLabel + LangConfig.LowAlarmMinLabel);
                return false;
            }

            // 标定段验证
            double dh = double.Parse(DH);
            double dl = double.Parse(DL);
            // DH must be at least DL; the values compared are the shown, possibly divided, ones.
            if (dh < dl)
            {
                this.ShowPrompt(LangConfig.DemarcateMaxLabel + LangConfig.NotLessThanLabel + LangConfig.DemarcateMinLabel);
                return false;
            }

            // 标定 AD 验证
            double ai = double.Parse(AI);
            double ao = double.Parse(AO);
            // AI must be at least AO, so AI 800 with AO 900 fails; both values are compared as
            // read, unscaled.
            if (ai < ao)
            {
                this.ShowPrompt(LangConfig.DemarcateMaxADLabel + LangConfig.NotLessThanLabel + LangConfig.DemarcateMinADLabel);
                return false;
            }

            // True only when all five pairs are in order; the numbers parsed here are discarded,
            // and AdminWrite parses the fields again when sending.
            return true;
        }
    }
}
