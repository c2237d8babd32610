/*
 * Wraps a SerialPortCom in the same observer interface as the network transmitters and works as
 * request and response. Send writes a frame, waits 100 ms, reads up to packLength bytes and passes
 * that reply to observers as one message. Instances are shared per port name through the static
 * Counter. TransmitterPool adds to the count on reuse and Dispose subtracts from it, closing the
 * port when the count reaches zero. Exceptions escaping Open or Send go to observers' OnError, and
 * each Dispose ends with OnCompleted. The Tick event and the Notify methods carry separate
 * diagnostic messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Transmission
{
    public sealed class SerialPortTransmitter : ITransmitter
    {
        #region 构造函数

        /// <summary>
        /// Maps each live instance to its holder count. The constructor starts it at 1,
        /// TransmitterPool raises it on reuse and Dispose lowers it.
        /// </summary>
        internal static Dictionary<SerialPortTransmitter, int> Counter { get; private set; }

        static SerialPortTransmitter()
        {
            Counter = new Dictionary<SerialPortTransmitter, int>();
        }

        /// <summary>
        /// 每次读取的最大字节数
        /// </summary>
        public int packLength = 250;

        /// <summary>
        /// 初始化<see cref="SerialPortTransmitter"/>类的新实例。
        /// </summary>
        public SerialPortTransmitter(SerialPortCom serialPort)
        {
            // The field declaration has no initializer, so the list is created here.
            if (this.observers == null)
            {
                this.observers = new List<IObserver<TransmissionMessage>>();
            }

            this.serialPort = serialPort;
            // The name is copied once at construction. TransmitterPool finds an existing instance
            // by comparing against this field.
            this.PortName = serialPort.PortNum;
            // The caller that constructs the instance holds the first reference.
            SerialPortTransmitter.Counter.Add(this, 1);
        }
        #endregion

        #region ITransmitter 成员

        private List<IObserver<TransmissionMessage>> observers;

        private readonly SerialPortCom serialPort;

        /// <summary>
        /// 通讯端口名
        /// </summary>
        public string PortName;

        /// <summary>
        /// Duplicate observers are not added again; each Unsubscriber returned removes the single
        /// entry.
        /// </summary>
        public IDisposable Subscribe(IObserver<TransmissionMessage> observer)
        {
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            return new Unsubscriber<IObserver<TransmissionMessage>>(observers, observer);
        }

        public void Open()
        {
            // Opening is skipped if the port is already open, so a shared transmitter can be
            // opened by each user. A false return from SerialPortCom.Open is logged as a failure
            // and is not reported.
            if (!this.serialPort.Opened)
            {
                try
                {
                    TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "开始打开串口：" + serialPort.PortNum + ":" + serialPort.BaudRate);
                    TransmissionUtility.WriteLog(TransmissionMode.SerialPort, this.serialPort.Open() ? "打开串口成功" : "打开串口失败");
                }
                catch (Exception error)
                {
                    // Exceptions thrown while opening, as opposed to a false return, are logged
                    // and also sent to observers.
                    TransmissionUtility.WriteLog(TransmissionMode.SerialPort, error.Message);
                    this.NotifyError(error);
                }
            }
        }

        public void Send(byte[] diagram)
        {
            try
            {
                // When the port is not open, Send writes nothing, logs nothing and notifies no
                // one.
                if (this.serialPort.Opened)
                {
                    // Hex dump used only for the log. For example, bytes 0x01, 0xAB become "01AB".
                    string sendStr = string.Join(string.Empty, diagram.Select(b => b.ToString("X2")));

                    int wLength;
                    try
                    {
                        // Write returns the count of bytes written. A failed write is only logged,
                        // and Send still goes on to read a reply.
                        wLength = this.serialPort.Write(diagram);
                        TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "发送数据：" + sendStr + ";长度：" + wLength);
                    }
                    catch (Exception e1)
                    {
                        TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "发送异常" + e1.Message);
                    }

                    // The pause gives the device time to answer. The read that follows is then
                    // bounded by the port's read timeout, which SerialPortCom.Open applies as the
                    // total-timeout constant (200 ms when TransmitterPool builds the port).
                    Thread.Sleep(100);

                    // This empty buffer is what reaches observers if Read throws, the same empty
                    // reply a read that times out gives.
                    byte[] reply = new byte[0];
                    try
                    {
                        // Read returns only the bytes actually received, up to packLength. A
                        // 17-byte reply gives a 17-byte array. A reply longer than packLength is
                        // cut, and the rest stays in the driver for the next read.
                        reply = this.serialPort.Read(packLength);
                    }
                    catch (Exception e1)
                    {
                        TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "接收异常" + e1.Message);
                    }

                    // Source is the transmitter itself, whereas the network transmitters use the
                    // remote endpoint.
                    var message = new TransmissionMessage { Diagram = reply, Source = this };

                    string recStr = string.Join(string.Empty, reply.Select(b => b.ToString("X2")));
                    TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "接收数据：" + recStr + ";长度：" + reply.Length);

                    // Observers are notified even when the reply is empty, so they see a silent
                    // device as an empty Diagram.
                    foreach (var observer in observers.ToList())
                    {
                        observer.OnNext(message);
                    }
                }
            }
            catch (Exception error)
            {
                this.NotifyError(error);
            }
        }

        /// <summary>
        /// Polling loop guarded by isReceive. Nothing sets that flag and nothing calls this
        /// method, so the loop does not run.
        /// </summary>
        private void Receive()
        {
            while (this.isReceive)
            {
                try
                {
                    if (this.serialPort.Opened)
                    {
                        Thread.Sleep(100);
                        // If Read throws, this zero-filled buffer keeps length packLength and is
                        // dropped by the check below.
                        byte[] received = new byte[packLength];
                        try
                        {
                            received = this.serialPort.Read(packLength);
                        }
                        catch (Exception e1)
                        {
                            TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "接收异常" + e1.Message);
                        }

                        // Reads that return nothing, or exactly packLength bytes, are discarded.
                        // With packLength 250, a 250-byte read is skipped and only 1 to 249 bytes
                        // are passed on.
                        if (received.Length <= 0 || received.Length == packLength)
                        {
                            continue;
                        }

                        var message = new TransmissionMessage { Diagram = received, Source = this };

                        string recStr = string.Join(string.Empty, received.Select(b => b.ToString("X2")));
                        TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "接收数据" + recStr);

                        foreach (var observer in observers.ToList())
                        {
                            observer.OnNext(message);
                        }
                    }
                }
                catch (Exception error)
                {
                    this.NotifyError(error);
                }
            }
        }
        #endregion

        #region 释放

        /// <summary>
        /// Only the last holder's Dispose closes the port. A further call after removal throws
        /// KeyNotFoundException.
        /// </summary>
        public void Dispose()
        {
            if (--Counter[this] == 0)
            {
                SerialPortTransmitter.Counter.Remove(this);
                // Close returns false for a port that was never opened; the result is ignored
                // here.
                this.serialPort.Close();
                TransmissionUtility.WriteLog(TransmissionMode.SerialPort, "关闭串口：" + this.serialPort.PortNum + ":" + this.serialPort.BaudRate);
            }

            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                // Every Dispose completes the observers, even when the port stays open for other
                // holders.
                observer.OnCompleted();
            }
        }

        /// <summary>
        /// Sends the exception to every current observer.
        /// </summary>
        private void NotifyError(Exception error)
        {
            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                observer.OnError(error);
            }
        }
        #endregion

        #region 事件通知

        /// <summary>
        /// Read by Receive as its loop condition.
        /// </summary>
        private volatile bool isReceive;
        private EventHandler<DiganoseEventArgs> tick;

        /// <summary>
        /// 信息更新事件。
        /// </summary>
        public event EventHandler<DiganoseEventArgs> Tick
        {
            // Lock-free add. The accessor combines with the delegate it read and swaps it in only
            // if the field is unchanged; otherwise it retries with the newer value.
            add
            {
                EventHandler<DiganoseEventArgs> handler = this.tick;
                EventHandler<DiganoseEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<DiganoseEventArgs> combined = (EventHandler<DiganoseEventArgs>)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler<DiganoseEventArgs>>(ref this.tick, combined, comparand);
                }
                while (!object.ReferenceEquals(handler, comparand));
            }
            // Same compare-and-swap retry for removal. Removing an absent handler changes nothing.
            remove
            {
                EventHandler<DiganoseEventArgs> handler = this.tick;
                EventHandler<DiganoseEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<DiganoseEventArgs> remaining = (EventHandler<DiganoseEventArgs>)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler<DiganoseEventArgs>>(ref this.tick, remaining, comparand);
                }
                while (!object.ReferenceEquals(handler, comparand));
            }
        }

        /// <summary>
        /// 报文处理过程事件通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RaiseTick(object sender, DiganoseEventArgs e)
        {
            // The local copy guards against the last handler being removed between the check and
            // the call.
            EventHandler<DiganoseEventArgs> temp = this.tick;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// 报文处理过程事件通知
        /// </summary>
        /// <param name="msgInfo"></param>
        /// <param name="transmissionMessage"></param>
        public void Notify(MessageInfo msgInfo, TransmissionMessage transmissionMessage)
        {
            RaiseTick(this, new DiganoseEventArgs { MsgInfo = msgInfo, TransmissionMessage = transmissionMessage });
        }

        /// <summary>
        /// 错误信息 事件通知
        /// </summary>
        /// <param name="err"></param>
        public void NotifyErr(string err)
        {
            // Error messages carry local time and no TransmissionMessage.
            var msgInfo = new MessageInfo
            {
                MsgTime = DateTime.Now,
                MsgType = MessageType.Exception,
                MessageContent = err
            };
            RaiseTick(this, new DiganoseEventArgs { MsgInfo = msgInfo });
        }

        /// <summary>
        /// 用户提示 事件通知
        /// </summary>
        /// <param name="msg"></param>
        public void NotifyOp(string msg)
        {
            var msgInfo = new MessageInfo
            {
                MsgTime = DateTime.Now,
                MsgType = MessageType.Operate,
                MessageContent = msg
            };
            RaiseTick(this, new DiganoseEventArgs { MsgInfo = msgInfo });
        }

        #endregion

        /// <summary>
        /// 输出报文处理状况
        /// </summary>
        [Conditional("DEBUG")]
        private void OutputRxTx(string direction, string portName, byte[] diagram, int length)
        {
        }
    }
}
