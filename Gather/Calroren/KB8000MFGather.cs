/*
 * Polls KB8000MF targets in pages of up to ten, sending one request per page and reporting each
 * target in the page from the single shared reply. The page request is built from the first target
 * of the page, using its controller address and line number plus the page size. OnNext accepts a
 * frame only after a request has been sent and the protocol judges it valid; it then stores the
 * frame and signals the waiting loop. Exchanges here take no lock, and the diagnostic entry point
 * sends nothing.
 */
using System;
using Transmission;

namespace Gather.Calroren
{
    class KB8000MFGather : GatherBase
    {
        private const int pageSize = 10;
        protected override void SendReceive(object state)
        {
            int searchPageIndex = -1;

            int pageCount = 1;
            int restCount = 0;
            int currentPageSize = 0;

            var protocol = (KB8000MFProtocol)this.Protocol;

            while (isRunning)
            {
                if (Targets.Count > 0)
                {
                    // For 23 targets, the division gives 2 pages with a remainder of 3, so there
                    // are three pages and the last holds 3. For 20 targets, the remainder is set
                    // to 10, so the last of two pages is full.
                    pageCount = Targets.Count / pageSize;
                    restCount = Targets.Count % pageSize;
                    if (restCount != 0)
                    {
                        pageCount++;
                    }
                    else
                    {
                        restCount = pageSize;
                    }
                    // The page count is recomputed on each pass, so the modulo keeps the page
                    // index valid if the target list changes size.
                    searchPageIndex = (searchPageIndex + 1) % pageCount;
                    currentPageSize = searchPageIndex + 1 == pageCount ? restCount : pageSize;

                    // Slot i of the reply is matched to Targets[page × 10 + i], so the list order
                    // decides which target each reading goes to.
                    var sensor = Targets[searchPageIndex * pageSize];
                    sentBytes = protocol.GetPageCommand(
                        sensor.ControllerAddress,
                        sensor.LineNumber,
                        currentPageSize);
                    DateTime startReadTime = DateTime.Now; // 请求时间
                    bool hasResponse = false;
                    int sendCount = 0; // 发送次数
                    var retryCount = IsSearch ? 1 : 5;
                    var message = new ProtocolMessage() { SendDiagram = sentBytes };
                    while (!hasResponse && sendCount <= retryCount)
                    {
                        this.receiveEvent.Reset();
                        Transmitter.Send(sentBytes);  // 发送
                        message.MessageTime = DateTime.Now;
                        message.MessageType = MessageType.Send;
                        this.Notify(sensor, false, message);

                        hasResponse = this.receiveEvent.WaitOne(this.SendInterval);
                        sendCount++;
                    }

                    // 3.传感器上报
                    message.MessageTime = DateTime.Now;
                    message.MessageType = MessageType.Received;
                    // Any reply longer than five bytes is split by slot. The target's line number
                    // is used as the reported sensor address.
                    if (hasResponse && receivedMessage.Diagram.Length > 5)
                    {
                        for (int i = 0; i < currentPageSize; i++)
                        {
                            int index = searchPageIndex * pageSize + i;
                            try
                            {
                                var target = Targets[index];
                                var diagram = receivedMessage.Diagram;
                                message.ReceiveDiagram = diagram;
                                message.GasName = "";
                                message.SensorAddress = target.LineNumber;
                                // The single message object is refilled before each Notify, so it
                                // holds the current target's values at the time of that call.
                                message.Concentration = protocol.GetConcentration(diagram, i);
                                message.SensorState = protocol.GetState(diagram, i);
                                message.GasUnit = protocol.GetUnit(diagram, i);
                                this.Notify(target, hasResponse, message);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // Without a usable reply, every target in the page is reported as
                        // unanswered with the same message.
                        for (int i = 0; i < currentPageSize; i++)
                        {
                            try
                            {
                                var target = Targets[searchPageIndex * pageSize + i];
                                this.Notify(target, hasResponse, message);
                            }
                            catch
                            {
                            }
                        }
                    }


                    // 保持与接收频率一致
                    var sleepTime = this.SendInterval - DateTime.Now.Subtract(startReadTime).TotalMilliseconds;
                    if (sleepTime > 0)
                    {
                        System.Threading.Thread.Sleep((int)sleepTime);
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(this.SendInterval);
                }
            }

        }
        /// <summary>
        /// This gatherer sends no diagnostic request, so the call does nothing.
        /// </summary>
        public override void DiagnoseSendCommand(ITarget sensor)
        {
        }
        public override void OnNext(TransmissionMessage value)
        {
            // Frames that arrive before any request has been sent, or that the protocol rejects,
            // are ignored and leave the waiting loop blocked until timeout.
            if (sentBytes != null && Protocol.IsValidResponse(value.Diagram))
            {
                receivedMessage = value;
                receiveEvent.Set();
            }
        }
    }
}
