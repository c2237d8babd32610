/*
 * Sends datagrams to TargetEP and receives them on LocalEP, passing each received datagram to the
 * subscribed observers. Open binds once and starts a dedicated thread that polls Available,
 * sleeping UDPInterval ms when nothing is queued. Instances are reference-counted in the static
 * Counter for sharing by TransmitterPool. The last Dispose clears the receive flag and disposes
 * the socket, while every Dispose sends OnCompleted. Send reports a SocketException only when its
 * error code differs from the last one stored, so repeated identical failures are logged without
 * reaching observers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Transmission
{
    public sealed class UDPTransmitter : ITransmitter
    {
        public UDPTransmitter(Socket socket, IPEndPoint localEP)
        {
            observers = new List<IObserver<TransmissionMessage>>();
            this.socket = socket;
            LocalEP = localEP;
            // The creator holds the first reference.
            Counter.Add(this, 1);
        }

        /// <summary>
        /// 引用计数器
        /// </summary>
        internal static Dictionary<UDPTransmitter, int> Counter
        {
            get;
            private set;
        }

        static UDPTransmitter()
        {
            Counter = new Dictionary<UDPTransmitter, int>();
        }

        /// <summary>
        /// Field-like event that RaiseTick invokes directly.
        /// </summary>
        public event EventHandler<DiganoseEventArgs> Tick;

        /// <summary>
        /// 最后的异常
        /// </summary>
        private Exception lastException;

        /// <summary>
        /// 本地通信节点
        /// </summary>
        public IPEndPoint LocalEP
        {
            get;
            private set;
        }

        /// <summary>
        /// 目标终端节点
        /// </summary>
        public IPEndPoint TargetEP
        {
            // Send passes this to SendTo. If it is still null, SendTo throws a non-socket
            // exception, which is logged and sent to observers.
            get;
            set;
        }

        /// <summary>
        /// UDP;通信间隔
        /// </summary>
        public int UDPInterval = 100;

        /// <summary>
        /// 通信实体
        /// </summary>
        internal readonly Socket socket;

        /// <summary>
        /// 标记；是否在接收数据
        /// </summary>
		private volatile bool isReceive;

        #region 订阅器模式
        /// <summary>
        /// 订阅者
        /// </summary>
        private readonly List<IObserver<TransmissionMessage>> observers;

        /// <summary>
        /// Duplicate observers are not added twice; any returned Unsubscriber removes the single
        /// entry.
        /// </summary>
        public IDisposable Subscribe(IObserver<TransmissionMessage> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }
            return new Unsubscriber<IObserver<TransmissionMessage>>(observers, observer);
        }

        /// <summary>
        /// 绑定本地节点；开启接收数据
        /// </summary>
        public void Open()
        {
            // object.Equals copes with the null LocalEndPoint of an unbound socket, so the first
            // Open binds and later ones skip binding. A failed bind is reported, and the receive
            // thread below is still started.
            if (!object.Equals(socket.LocalEndPoint, LocalEP))
            {
                try
                {
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, "UDP开始绑定：" + LocalEP.Address + ":" + LocalEP.Port);
                    socket.Bind(LocalEP);//绑定IP
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, "UDP绑定成功");
                }
                catch (Exception e)
                {
                    NotifyError(e);
                }
            }

            if (!isReceive)
            {
                // The flag is set before the thread starts, so the loop's first check sees true
                // and a repeated Open starts no second thread.
                isReceive = true;
                try
                {
                    // The thread is created without IsBackground, so it keeps running until
                    // Dispose clears isReceive.
                    new Thread(Receive).Start();//开启接收线程
                }
                catch (Exception e)
                {
                    NotifyError(e);
                }
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        public void Send(byte[] data)
        {
            try
            {
                // SendTo needs no connect, so the socket stays unconnected.
                socket.SendTo(data, TargetEP);
                string strPackage = string.Join(string.Empty, data.Select(b => b.ToString("X2")));
                TransmissionUtility.WriteLog(TransmissionMode.UDP, "发送数据：" + strPackage + ";长度：" + data.Length);
            }
            catch (SocketException e)
            {
                TransmissionUtility.WriteLog(TransmissionMode.UDP, "发送异常 SocketException:" + e.Message);
                // A SocketException is new when nothing is stored, when the stored exception is of
                // another type, or when the error code differs. For example, codes A, A, B report
                // the first A and B, and only log the second A.
                bool isNewEx = false;
                if (lastException == null)
                {
                    isNewEx = true;
                }
                else
                {
                    SocketException sktEx = lastException as SocketException;
                    if (sktEx == null)
                    {
                        isNewEx = true;
                    }
                    else if (sktEx.ErrorCode != e.ErrorCode)
                    {
                        isNewEx = true;
                    }
                }
                if (isNewEx)
                {
                    NotifyError(e);
                }
                // This is stored only in this branch and is not cleared after a successful send.
                // After a failure with code A and then a success, a later A is still only logged.
                lastException = e;
            }
            catch (Exception e)
            {
                TransmissionUtility.WriteLog(TransmissionMode.UDP, "发送异常 Exception:" + e.Message);
                NotifyError(e);
            }
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        private void Receive()
        {
            // ReceiveFrom overwrites this with each datagram's sender, which becomes the message
            // Source.
            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (isReceive)
            {
                try
                {
                    //队列可用数量
                    if (socket.Available > 0)
                    {
                        // Available can exceed one datagram when several are queued; ReceiveFrom
                        // still reads only the first, leaving the rest for later iterations, so the
                        // buffer is cut to the length it read.
                        byte[] data = new byte[socket.Available];
                        int length = socket.ReceiveFrom(data, ref remote);
                        Array.Resize(ref data, length);

                        TransmissionMessage msg = new TransmissionMessage
                        {
                            Source = remote,
                            Diagram = data
                        };

                        string strPackage = string.Join(string.Empty, data.Select(b => b.ToString("X2")));
                        TransmissionUtility.WriteLog(TransmissionMode.UDP, "接收数据：" + strPackage + ";长度：" + data.Length);

                        foreach (var item in observers.ToList())
                        {
                            item.OnNext(msg);
                        }
                    }
                    else
                    {
                        // When idle, new datagrams wait up to UDPInterval ms before they are read.
                        Thread.Sleep(UDPInterval);
                    }
                }
                catch (SocketException e)
                {
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, "接收异常 SocketException:" + e.Message);
                    // Only ConnectionReset reaches observers; other socket errors are only logged.
                    // On Windows a UDP socket reports it when an earlier datagram was answered
                    // with port unreachable.
                    if (e.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        NotifyError(e);
                    }
                }
                catch (Exception e)
                {
                    TransmissionUtility.WriteLog(TransmissionMode.UDP, "接收异常 Exception:" + e.Message);
                    NotifyError(e);
                }
            }
        }

        public void Dispose()
        {
            // Only the holder whose decrement reaches zero stops receiving. A further call after
            // removal throws KeyNotFoundException.
            if (--Counter[this] == 0)
            {
                // Clearing the flag before the socket is disposed lets the loop stop at its next
                // check.
                isReceive = false;//停止接收
                Counter.Remove(this);
                // Shutdown throws on a socket that is not connected, which a UDP socket that
                // only sends with SendTo need not be.
                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
                socket.Dispose();
                TransmissionUtility.WriteLog(TransmissionMode.UDP, "关闭UDP：" + LocalEP.Address + ":" + LocalEP.Port);
            }
            // Observers are completed on every Dispose, even when other holders keep the socket
            // open.
            foreach (var item in observers.ToList())
            {
                item.OnCompleted();
            }
        }

        /// <summary>
        /// 抛出错误
        /// </summary>
        /// <param name="error"></param>
        private void NotifyError(Exception error)
        {
            // Iterates over a copy so observers may unsubscribe inside OnError.
            foreach (var item in observers.ToList())
            {
                item.OnError(error);
            }
        }
        #endregion

        /// <summary>
        /// 引发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RaiseTick(object sender, DiganoseEventArgs e)
        {
            if (Tick != null)
            {
                Tick(sender, e);
            }
        }

        public void Notify(MessageInfo msgInfo, TransmissionMessage transmissionMessage)
        {
            RaiseTick(this, new DiganoseEventArgs()
            {
                MsgInfo = msgInfo,
                TransmissionMessage = transmissionMessage
            });
        }

        public void NotifyErr(string err)
        {
            RaiseTick(this, new DiganoseEventArgs()
            {
                MsgInfo = new MessageInfo()
                {
                    MsgTime = DateTime.Now,
                    MsgType = MessageType.Exception,
                    MessageContent = err
                }
            });
        }

        public void NotifyOp(string msg)
        {
            RaiseTick(this, new DiganoseEventArgs()
            {
                MsgInfo = new MessageInfo()
                {
                    MsgTime = System.DateTime.Now,
                    MsgType = MessageType.Operate,
                    MessageContent = msg
                }
            });
        }
    }

    /// <summary>
    /// Returned by Subscribe and holds the shared observer list. Disposing it removes that observer
    /// from the list.
    /// </summary>
    public sealed class Unsubscriber<TObserver> : IDisposable
    {
        private readonly List<TObserver> _observers;

        private TObserver _observer;

        public Unsubscriber(List<TObserver> observers, TObserver observer)
        {
            this._observers = observers;
            this._observer = observer;
        }

        public void Dispose()
        {
            // Disposing twice, or after the observer is already gone, does nothing. A null
            // observer is never looked up.
            if (_observer != null && _observers.Contains(_observer))
            {
                _observers.Remove(_observer);
            }
        }
    }
}
