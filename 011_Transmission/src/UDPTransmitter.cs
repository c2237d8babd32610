using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Transmission
{
    /// <summary>
    /// Shares one UDP socket per local endpoint. Receives from any sender, and sends only to the
    /// fixed address in TransmissionUtility.
    /// </summary>
    public class UDPTransmitter : ITransmitter
    {
        #region 变量

        internal readonly Socket listener;
        internal static Dictionary<UDPTransmitter, int> Counter { get; private set; }
        private List<IObserver<TransmissionMessage>> observers;

        #endregion

        #region 构造函数

        static UDPTransmitter()
        {
            Counter = new Dictionary<UDPTransmitter, int>();
        }

        /// <summary>
        /// 初始化<see cref="UDPTransmitter"/>类的新实例。
        /// </summary>
        /// <param name="listener">The listener.</param>
        /// <param name="localEP">The local ep.</param>
        public UDPTransmitter(Socket listener, IPEndPoint localEP)
        {
            observers = new List<IObserver<TransmissionMessage>>();
            this.listener = listener;
            this.LocalEP = localEP;
            // Registration lets TransmitterPool return this instance for the same port. Adding the
            // same instance twice throws.
            UDPTransmitter.Counter.Add(this, 1);
        }

        #endregion

        #region 属性

        public IPEndPoint LocalEP { get; private set; }

        #endregion

        #region 释放

        public void Dispose()
        {
            var counter = UDPTransmitter.Counter;
            // The socket is closed only when the last reference is released. Later Receive calls
            // then fail and are reported via OnError.
            if ((--counter[this]) == 0)
            {
                UDPTransmitter.Counter.Remove(this);
                listener.Shutdown(SocketShutdown.Both);
                listener.Dispose();
            }

            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                observer.OnCompleted();
            }
        }

        private void NotifyError(Exception error)
        {
            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                observer.OnError(error);
            }
        }
        #endregion

        #region ITransmitter 成员

        public IDisposable Subscribe(IObserver<TransmissionMessage> observer)
        {
            if (!this.observers.Contains(observer))
            {
                observers.Add(observer);
            }
            return new Unsubscriber<IObserver<TransmissionMessage>>(observers, observer);
        }

        public void Open()
        {
            try
            {
                // The socket is bound only if it is not yet on LocalEP, so reopening a shared
                // transmitter does not rebind it.
                if (!LocalEP.Equals(listener.LocalEndPoint))
                {
                    TransmissionUtility.WriteLog(TransmissionMode.UDP,
                                                 String.Format("localEP:{0}, listenerEP:{1}", LocalEP,
                                                               listener.LocalEndPoint));

                    listener.Bind(LocalEP);
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, String.Format("Bind end "));
                }
                // Starting only one receive loop per instance keeps two threads from competing for
                // the same datagrams.
                if (!isReceive)
                {
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, String.Format("listener start "));
                    isReceive = true;
                    ThreadPool.QueueUserWorkItem(s => Receive());
                }
            }
            catch (Exception e)
            {
                this.NotifyError(e);
            }
        }

        public void Send(byte[] data)
        {
            var messsageInfo = new MessageInfo
                                   {
                                       MsgTime = DateTime.Now,
                                       MsgType = MessageType.Diagram
                                   };
            // An empty frame returns early. Nothing is sent, and Tick is not raised.
            if (data.Length==0)
            {
                return;
            }
            // Send can be called before Open. Binding here makes replies arrive on LocalEP.
            if (!LocalEP.Equals(listener.LocalEndPoint))
            {
                listener.Bind(LocalEP);
            }
            // The destination address is parsed on every call, so a malformed UdpIp throws here,
            // to the caller. Send has no catch.
            var clientEP = new IPEndPoint(IPAddress.Parse(TransmissionUtility.UdpIp), TransmissionUtility.UdpPort);
           
            var s = listener.SendTo(data, 0, data.Length, SocketFlags.None, clientEP);
            var sendStr = string.Join(string.Empty, data.Select(b => b.ToString("X2")));
            TransmissionUtility.WriteLog(TransmissionMode.UDP, "发送数据" + sendStr);
            // Tick reports the frame that was sent, with LocalEP as the source. Received frames go
            // to observers instead.
            Notify(messsageInfo, new TransmissionMessage { Source = this.LocalEP, Diagram = data });
        }

        #endregion

        #region Private Method

        private void Receive()
        {
            // This loop never exits. It polls every 100 ms while nothing is queued, instead of
            // blocking in ReceiveFrom.
            while (true)
            {
                try
                {
                    byte[] recBuffer;
                    if (listener.Available > 0)
                    {
                        // Available covers what is currently queued. A datagram larger than the
                        // buffer would make ReceiveFrom throw instead of returning part of it.
                        recBuffer = new byte[listener.Available];
                    }
                    else
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    EndPoint clientEP = new IPEndPoint(IPAddress.Any, 0);
                    var s = listener.ReceiveFrom(recBuffer, ref clientEP);

                    // The log line shows both the hex bytes and the same bytes decoded with the
                    // system's default code page.
                    string recStr = string.Join(string.Empty, recBuffer.Select(b => b.ToString("X2")))+"，"+Encoding.Default.GetString(recBuffer);
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, "接收数据" + recStr);
                    string k = s.ToString();
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, string.Format("数据长度为：{0}", k));
                    // Source is the sender's endpoint, so observers can tell devices apart when
                    // several share the port.
                    var message = new TransmissionMessage { Diagram = recBuffer, Source = clientEP };

                    //报文状态及时、尽快告知观察者
                    foreach (var observer in observers.ToList())
                    {
                        observer.OnNext(message);
                    }
                }
                catch (Exception e)
                {
                    this.NotifyError(e);
                }
            }
        }
     

        #endregion

        #region 事件通知

        private volatile bool isReceive; 
        private EventHandler<DiganoseEventArgs> tick;

        /// <summary>
        /// 信息更新事件。
        /// </summary>
        public event EventHandler<DiganoseEventArgs> Tick
        {
            add
            {
                EventHandler<DiganoseEventArgs> handler = this.tick;
                EventHandler<DiganoseEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<DiganoseEventArgs> value2 = (EventHandler<DiganoseEventArgs>)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler<DiganoseEventArgs>>(ref this.tick, value2, comparand);
                }
                while (!object.ReferenceEquals(handler, comparand));
            }
            remove
            {
                EventHandler<DiganoseEventArgs> handler = this.tick;
                EventHandler<DiganoseEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<DiganoseEventArgs> value2 = (EventHandler<DiganoseEventArgs>)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler<DiganoseEventArgs>>(ref this.tick, value2, comparand);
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
            var msgInfo = new MessageInfo
                              {
                                  MsgTime = DateTime.Now,
                                  MsgType = MessageType.Exception,
                                  MessageContent = err
                              };
            RaiseTick(this, new DiganoseEventArgs {MsgInfo = msgInfo});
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
    }
}
