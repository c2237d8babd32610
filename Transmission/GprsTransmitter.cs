/*
 * Accepts TCP connections on a local endpoint and passes each block of bytes a client sends to the
 * subscribed observers. Open binds and listens, then queues an accept loop on the thread pool, and
 * each accepted client gets its own Talk loop. Talk peeks for data, reads what is waiting and
 * notifies observers until the peer goes away. Instances are reference-counted in the static
 * Counter so that TransmitterPool can share one per port. Errors from binding, accepting and
 * reading reach observers through OnError, while the Tick event carries separate diagnostic
 * messages built by Notify, NotifyErr and NotifyOp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Transmission
{
    public class GprsTransmitter : ITransmitter
    {
        #region 构造函数

        /// <summary>
        /// Listening TCP socket used by Open, the accept loop and Dispose. TransmitterPool creates
        /// it as a stream socket and passes it in unbound.
        /// </summary>
        internal readonly Socket listener;

        /// <summary>
        /// Subscribe adds to this list and Unsubscriber removes from it. Every notification loop
        /// iterates over a ToList copy, so an observer may unsubscribe inside its own callback
        /// without breaking the enumeration.
        /// </summary>
        private List<IObserver<TransmissionMessage>> observers;

        /// <summary>
        /// Maps each live instance to the number of holders. The constructor enters 1,
        /// TransmitterPool adds 1 each time it returns an existing instance, and Dispose subtracts
        /// 1.
        /// </summary>
        internal static Dictionary<GprsTransmitter, int> Counter { get; private set; }

        static GprsTransmitter()
        {
            Counter = new Dictionary<GprsTransmitter, int>();
        }

        public GprsTransmitter(Socket listener, IPEndPoint localEP)
        {
            observers = new List<IObserver<TransmissionMessage>>();
            this.listener = listener;
            this.LocalEP = localEP;
            // Because the instance registers itself here, a transmitter built outside
            // TransmitterPool is still found by later lookups for the same endpoint.
            GprsTransmitter.Counter.Add(this, 1);
        }

        #endregion

        #region 属性

        public IPEndPoint LocalEP { get; private set; }

        #endregion

        #region ITransmitter 成员

        /// <summary>
        /// An observer that is already subscribed is not added twice, but each call returns a new
        /// Unsubscriber. Disposing any of them removes the single list entry.
        /// </summary>
        public IDisposable Subscribe(IObserver<TransmissionMessage> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<IObserver<TransmissionMessage>>(observers, observer);
        }

        public void Open()
        {
            try
            {
                // Before the first Bind, LocalEndPoint is null and the comparison fails, so the
                // socket is bound. After that it reports LocalEP, so a second Open on a shared
                // instance skips binding.
                if (!LocalEP.Equals(listener.LocalEndPoint))
                {
                    listener.Bind(LocalEP);
                    // Up to 100 pending connections can queue before Accept takes them.
                    listener.Listen(100);
                }
                // The flag is set before the loop is queued, so a repeated Open sees it and does
                // not start a second accept loop.
                if (!this.isReceive)
                {
                    this.isReceive = true;
                    ThreadPool.QueueUserWorkItem(s => Receive());
                }
            }
            catch (Exception e)
            {
                // When Bind or Listen throws, for example because the port is taken, isReceive
                // stays false, so a later Open tries again.
                this.NotifyError(e);
            }
        }

        public void Send(byte[] data)
        {
           
        }

        #endregion

        #region 接收数据

        /// <summary>
        /// 接收数据。
        /// </summary>
        private void Receive()
        {
            // The last Dispose clears isReceive before it closes the listener, so the Accept it
            // interrupts is the last pass; other failures go to OnError and the loop goes on.
            while (isReceive)
            {
                try
                {
                    // Accept blocks this pool thread until a client connects.
                    Socket client = listener.Accept();
                    // Each client is handed to its own work item, so a client that stays connected
                    // does not hold up accepting the next one.
                    ThreadPool.QueueUserWorkItem((state) => this.Talk((Socket)state), client);
                }
                catch (Exception e)
                {
                    this.NotifyError(e);
                }
            }
        }

        private void Talk(Socket client)
        {
            // With a 100 ms timeout, an idle peek returns TimedOut instead of blocking. The loop
            // keeps polling and can notice a closed peer.
            client.ReceiveTimeout = 100;
            while (true)
            {
                try
                {
                    // A one-byte peek only tests whether data is waiting. It does not consume
                    // anything.
                    byte[] temp = new byte[1];
                    SocketError error;

                    //Peek 操作可监视传入数据。 
                    int length = client.Receive(temp, 0, temp.Length, SocketFlags.Peek, out error);

                    //若给定 TCP/IP 端口号或 IP 地址不可到达，或者远程主机不可到达，就会出现该错误。
                    // Any error but the peek timeout (TimedOut, or WouldBlock under Mono) means
                    // the connection is dead: reset, aborted, shut down.
                    bool isError = error != SocketError.Success && error != SocketError.TimedOut && error != SocketError.WouldBlock;

                    //cli.Receive(temp, 0, temp.Length, SocketFlags.Peek);此语句没有任何异常，但不能获取远程主机
                    //关闭Socket 的消息。故通过判断长度实现。
                    bool isClosed = error == SocketError.Success && length == 0;
                    // An error, or a successful peek of zero bytes, means the peer has gone. Both
                    // end this client's loop, close its socket and lead to OnCompleted below.
                    if (isError || isClosed)
                    {
                        break;
                    }

                    // The whole of Available is read in one Receive. For example, if 12 bytes are
                    // waiting, a 12-byte buffer is filled. TCP keeps no message boundaries, so one
                    // message can hold part of a send or several sends joined together.
                    if (length > 0)
                    {
                        byte[] recBuffer = new byte[client.Available];
                        client.Receive(recBuffer);
                        // Source is the client's remote endpoint, which lets observers tell
                        // connections apart.
                        var message = new TransmissionMessage { Source = client.RemoteEndPoint, Diagram = recBuffer };

                        //报文状态及时、尽快告知观察者
                        foreach (var observer in observers.ToList())
                        {
                            observer.OnNext(message);
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is reported and the loop goes on with the next peek; only the
                    // break above ends it.
                    this.NotifyError(e);
                }
            }
            // After the client's socket is closed, every observer of the transmitter gets
            // OnCompleted, although the accept loop keeps running.
            client.Close();

            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                observer.OnCompleted();
            }
        }
        #endregion

        #region 事件通知

        /// <summary>
        /// Volatile, so the accept loop's thread sees the false that Dispose writes.
        /// </summary>
        private volatile bool isReceive;

        private EventHandler<DiganoseEventArgs> tick;

        /// <summary>
        /// 信息更新事件。
        /// </summary>
        public event EventHandler<DiganoseEventArgs> Tick
        {
            // Lock-free add. The accessor reads the current delegate and builds the combined one.
            // It stores it only if the field still holds what was read; otherwise it retries with
            // the value another thread put there.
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
            // Same compare-and-swap loop for removal. Removing a handler that is not attached
            // leaves the delegate unchanged.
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
            // The local copy keeps a concurrent removal of the last handler, between the null
            // check and the call, from making the call on null.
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
            // Error messages are stamped with local time and carry no TransmissionMessage.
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

        #region 释放

        public void Dispose()
        {
            // Only the holder whose decrement reaches zero tears the socket down. A further
            // Dispose after removal throws KeyNotFoundException, because the entry is gone.
            if (--Counter[this] == 0)
            {
                GprsTransmitter.Counter.Remove(this);
                // A listening socket is never connected and Shutdown would throw on it; closing it
                // fails the pending Accept, and the cleared flag ends the accept loop.
                isReceive = false;
                if (listener.Connected)
                {
                    listener.Shutdown(SocketShutdown.Both);
                }
                listener.Dispose();
            }

            //报文状态及时、尽快告知观察者
            foreach (var observer in observers.ToList())
            {
                // OnCompleted goes out on every Dispose, including ones that leave the listener
                // running for other holders.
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

    }
}
