/*
 * Shared base for gatherers: it holds the target list and link settings, starts a polling thread
 * on Run that executes the subclass's SendReceive, and receives frames from Transmitter as an
 * observer. OnNext accepts only frames that Protocol.IsValidResponse passes, stores the latest one
 * in receivedMessage and signals receiveEvent. Subclasses reset that event before each send and
 * wait on it for the reply. Notify fills state and gas ids on receive messages and routes them to
 * Tick and DiagNoseTick, while send and error messages go to DiagNoseTick only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Transmission;
using System.Threading;

namespace Gather
{
    /// <summary>
    /// 报警器集合
    /// </summary>
    public abstract class GatherBase : IGather, ITick, IDisposable, IObserver<TransmissionMessage>
    {
        protected IDisposable transmitterSubscriber;
        /// <summary>
        /// volatile so the polling thread sees Stop's write without extra synchronisation.
        /// </summary>
        protected volatile bool isRunning;
        protected byte[] sentBytes;
        /// <summary>
        /// Overwritten by each valid frame in OnNext; readers take it right after receiveEvent
        /// signals.
        /// </summary>
        protected TransmissionMessage receivedMessage;
        /// <summary>
        /// An AutoResetEvent: one Set releases one WaitOne and then resets itself.
        /// </summary>
        protected AutoResetEvent receiveEvent;
        /// <summary>
        /// Held by the polling loop and by a manual read from a request until its reply is read, so
        /// neither takes the other's reply.
        /// </summary>
        protected readonly object exchangeLock = new object();

        /// <summary>
        /// 是否为搜寻
        /// </summary>
        public bool IsSearch { get; set; }

        #region IGather 成员

        /// <summary>
        /// 数据包解析处理类
        /// </summary>
        public IProtocol Protocol { get; set; }
        /// <summary>
        /// 目标集合
        /// </summary>
        public List<ITarget> Targets { get; protected set; }

        /// <summary>
        /// 控制器本身是目标
        /// </summary>
        public ITarget Controller { get; set; }

        /// <summary>
        /// 数据容差
        /// </summary>
        public int Tolerance { get; set; }

        /// <summary>
        /// 回路号
        /// </summary>
        public int LinkId { get; set; }

        /// <summary>
        /// 发送间隔
        /// </summary>
        public int SendInterval { get; set; }

        /// <summary>
        /// 通讯传输类
        /// </summary>
        public ITransmitter Transmitter { get; set; }

        #endregion

        #region 构造

        public GatherBase()
        {
            this.Targets = new List<ITarget>();
            this.receiveEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Default no-ops for gatherers that don't override them.
        /// </summary>
        public virtual void SendSilenceCommand(byte controllerAddress)
        {

        }

        public virtual void SendResetCommand(byte controllerAddress)
        {
        }


        public virtual void DiagnoseSendCommand(ITarget sensor)
        {

        }

        #endregion

        #region 事件

        public event EventHandler Stopped;
        protected abstract void SendReceive(object state);
        /// <summary>
        /// 采集器事件
        /// </summary>
        public event EventHandler<TickEventArgs> Tick;
        /// <summary>
        /// 诊断tick事件
        /// </summary>
        public event EventHandler<TickEventArgs> DiagNoseTick;

        #endregion

        #region 启动停止

        public virtual void Run()
        {
            // Does nothing while already running or when there are no targets, so a second Run
            // doesn't start a second polling thread.
            if (!isRunning && Targets.Count > 0)
            {
                Transmitter.Open();
                // Dropping any earlier subscription first keeps this gatherer holding at most one
                // subscription across repeated Run/Stop cycles.
                DisposeTransmitterSubscriber();
                transmitterSubscriber = Transmitter.Subscribe(this);

                // Set before the thread starts, since SendReceive loops only while isRunning is
                // true.
                isRunning = true;
                Thread runThread = new Thread(new ParameterizedThreadStart(SendReceive));
                runThread.Start();
            }
        }
        public virtual void Stop()
        {
            isRunning = false;
            DisposeTransmitterSubscriber();
            // A fresh unsignalled event means a reply that arrived during shutdown can't satisfy
            // the first wait after the next Run.
            receiveEvent = new AutoResetEvent(false);

        }
        #endregion

        #region IObserver 成员
        public virtual void OnCompleted()
        {
        }

        public virtual void OnError(Exception error)
        {
            // Errors carry no target and the ExceptionReceive type, so Notify passes them to
            // DiagNoseTick only.
            ProtocolMessage message = new ProtocolMessage()
            {
                LinkId = this.LinkId,
                MessageTime = DateTime.Now,
                MessageType = MessageType.ExceptionReceive,
                MessageContent = error.Message
            };

            this.Notify(null, false, message);


        }

        public virtual void OnNext(TransmissionMessage value)
        {
            //验证数据就立即通知，不做任何数据筛选
            if (Protocol.IsValidResponse(value.Diagram))
            {
                // Frames that fail validation are dropped without signalling, so the waiting loop
                // sees them as a timeout; receivedMessage is written before Set so the woken
                // thread reads this frame.
                receivedMessage = value;
                this.receiveEvent.Set();
            }
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// 销毁发送
        /// </summary>
        protected void DisposeTransmitterSubscriber()
        {
            // The null check and reset make this callable repeatedly from Run, Stop and Dispose.
            if (transmitterSubscriber != null)
            {
                transmitterSubscriber.Dispose();
                transmitterSubscriber = null;
            }
        }

        public void Dispose()
        {
            this.DisposeTransmitterSubscriber();
        }

        protected void RaiseStopped(object sender)
        {
            if (Stopped != null)
            {
                Stopped(sender, EventArgs.Empty);
            }
        }

        protected void RaiseTick(object sender, TickEventArgs e)
        {
            if (Tick != null)
            {
                Tick(sender, e);
            }
        }

        protected void DiagTick(object sender, TickEventArgs e)
        {
            if (DiagNoseTick != null)
            {
                DiagNoseTick(sender, e);
            }

        }


        /// <summary>
        /// A false hasSignal marks the event as a timeout; only Receive messages use that flag, to
        /// override the state below.
        /// </summary>
        protected void Notify(ITarget sensor, bool hasSignal, ProtocolMessage protocolMessage)
        {
            TickEventArgs e = new TickEventArgs()
            {
                IsTimeout = !hasSignal,
                Target = sensor,
                ProtocolMessage = protocolMessage,
                TransmissionMessage = this.receivedMessage

            };

            if (protocolMessage.MessageType == MessageType.Receive)
            {
                if (e.IsTimeout)
                {

                    // On a timeout, any state the caller set is replaced: StateId 4 matches 超时 in
                    // StateDictionary, and GasId -1 lies outside both tables.
                    protocolMessage.SensorState = "超时";
                    protocolMessage.StateId = 4;
                    protocolMessage.GasName = "";
                    protocolMessage.GasId = -1;

                }
                else
                {
                    //查找状态ID是否存在
                    var state = Dictionaries.StateDictionary.FirstOrDefault(v => v.Value.Equals(protocolMessage.SensorState));
                    // FirstOrDefault on a dictionary returns a default pair with a null Value when
                    // nothing matches, which this check detects; for example, 低报 gives 2 and an
                    // unlisted text gives 255.
                    if (state.Value != null)
                    {
                        protocolMessage.StateId = state.Key;
                    }
                    else
                    {
                        protocolMessage.StateId = 255;
                    }
                    //查找气体是否存在
                    var gas = Dictionaries.GasNameDictionary.FirstOrDefault(v => v.Value.Equals(protocolMessage.GasName));
                    if (gas.Value != null)
                    {
                        protocolMessage.GasId = gas.Key;
                    }
                    else
                    {
                        protocolMessage.GasId = 255;
                    }

                }

                // Receive results go to Tick first and then to DiagNoseTick.
                this.RaiseTick(this, e);
                this.DiagTick(this, e);

            }
            else
            {
                this.DiagTick(this, e);
            }


        }
        #endregion
    }


}
