/*
 * Binds one host setting, named by CommandName, to the serial port. Read and Write send the text
 * the command builds, and every received line goes to ProcessCommandResponse, which stores the
 * extracted value and raises Processed when the line is this command's read reply. Derived types
 * override the two text builders and the response handler. Create resolves an instance from the
 * service locator and sets its name and description; CommandName must be set before Read, Write or
 * any reply, because the command is created from it on each use.
 */
namespace Module.Portable.ViewModels
{
    using System;
    using System.Linq;
    using Commands;
    using CommonServiceLocator;
    using Transmission;

    /// <summary>
    /// 主机配置项视图模型
    /// </summary>
    public class HostConfigurationItemViewModel : PortableViewModelBase
    {
        #region 属性 && 字段

        private readonly ISerialPort _port;

        /// <summary>
        /// 主机配置项值
        /// </summary>
        private string configItemValue;
        /// <summary>
        /// 主机配置项值
        /// </summary>
        public string ConfigItemValue
        {
            get { return this.configItemValue; }
            set
            {
                this.configItemValue = value;
                this.RaisePropertyChanged("ConfigItemValue");
            }
        }

        public string CommandName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        protected Command Command
        {
            // A new command is created on every access and never cached, so ProcessCommandResponse
            // creates two for each matching reply.
            get
            {
                ICommandFactory commandFactory = ServiceLocator.Current.GetInstance<ICommandFactory>();
                return (Command)commandFactory.Create(this.CommandName);
            }
        }
        #endregion

        public event EventHandler Processed;

        public HostConfigurationItemViewModel(ISerialPort port)
        {
            this._port = port;
            // Every instance on the same port receives every line; each one filters by its own
            // command in ProcessCommandResponse.
            this._port.DataReceived += this.Port_DataReceived;
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Read()
        {
            this._port.WriteLine(this.CreateReadCommandText());
        }

        /// <summary>
        /// 写入
        /// </summary>
        public void Write()
        {
            this._port.WriteLine(this.CreateWriteCommandText());
        }

        /// <summary>
        /// 创建读取命令文本
        /// </summary>
        /// <returns>命令文本</returns>
        protected virtual string CreateReadCommandText()
        {
            return this.Command.BuildRead();
        }

        /// <summary>
        /// 创建写入命令文本
        /// 默认为默认写入
        /// </summary>
        /// <returns>命令文本</returns>
        protected virtual string CreateWriteCommandText()
        {
            return this.Command.BuildWrite(this.ConfigItemValue);
        }

        /// <summary>
        /// 获取配置项值
        /// </summary>
        /// <param name="text">特征文本</param>
        protected virtual void ProcessCommandResponse(string text)
        {
            // Lines for other commands are ignored, so Processed is raised only for this command's
            // read reply.
            if (this.Command.IsReadResponse(text))
            {
                this.ConfigItemValue = this.Command.Extract(text);

                this.RaiseProcessed();
            }
        }

        /// <summary>
        /// 触发 已处理 事件
        /// </summary>
        protected void RaiseProcessed()
        {
            // Raising is skipped when no handler is attached.
            if (this.Processed != null)
            {
                this.Processed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 处理串口接收到消息 事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void Port_DataReceived(object sender, ReceivedEventArgs e)
        {
            this.ProcessCommandResponse(e.Text);
        }

        #region 静态方法

        /// <summary>
        /// 创建主机配置视图模型
        /// </summary>
        /// <param name="commandName">命令名称</param>
        /// <returns>主机配置视图模型</returns>
        public static HostConfigurationItemViewModel Create(string commandName)
        {
            string description = GetDescription(commandName);
            // The constructor needs a port, so the container must be able to supply one; name and
            // description are set only after resolution, so they stay empty until Create returns.
            HostConfigurationItemViewModel vm = ServiceLocator.Current.GetInstance<HostConfigurationItemViewModel>();
            vm.CommandName = commandName;
            vm.Description = description;
            return vm;
        }

        /// <summary>
        /// 获取在当前基础设施中 命令对象的描述信息。
        /// </summary>
        /// <param name="commandName">命令名称</param>
        /// <returns>命令对象的描述信息文本</returns>
        protected static string GetDescription(string commandName)
        {
            CommandSettings settings = ServiceLocator.Current.GetInstance<CommandSettings>();
            // Flattens every combo's commands and compares prefix plus name with commandName, e.g.
            // prefix "K" and name "DT" match "KDT"; returns the first match's description, or null
            // when none matches.
            return (from co in settings.ComboCommands
                    from atom in co.Commands
                    select new { co, atom }).Where(a => (a.co.Prefix + a.atom.Name) == commandName)
                   .Select(a => a.atom.Description)
                   .FirstOrDefault();
        }
        #endregion
    }
}
