/*
 * Turns each gather tick into a DiagnoseMessage and updates the link it belongs to. The link is
 * found through the target sensor, or through the message's link id when the target is not a
 * sensor. Its send and receive counters and state text are updated, and send ticks stop there.
 * Receive and error ticks that match SensorMediator's selected link and sensor are then added to
 * the shared diagnose list on the dispatcher thread.
 */
#region Using Directives

using System;
using System.Linq;
using Gather;
using Infrastructure;
using Infrastructure.Helpers;
using Module.Sensor.Models;
using Transmission;

#endregion

namespace Module.Sensor.Handlers
{
    public class DiagnoseHandler
    {
        public static DiagnoseHandler Instance { get; private set; }

        static DiagnoseHandler()
        {
            Instance = new DiagnoseHandler();
        }

        public void Diagnose_Tick(object sender, TickEventArgs e)
        {
            Link Link = null;

            var sensor = e.Target as Models.Sensor;
            try
            {
                // Lookup errors are logged and leave Link null, so the tick is dropped below.
                if (sensor != null)
                    Link = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == sensor.Link.LinkId);
                else
                    Link = SensorMediator.Instance.Links.FirstOrDefault(
                            v => v.LinkId == e.ProtocolMessage.LinkId);
            }
            catch (Exception exception)
            {
                InfUtility.WriteExpLog(exception);
            }

            if (Link == null)
                return;

            // Ticks for a stopped link change nothing, not even the counters.
            if (Link.IsStop)
                return;

            var diagMsg = new DiagnoseMessage();
            diagMsg.MessageTime = e.ProtocolMessage.MessageTime;

            // Each byte becomes two uppercase hex digits with no separator, so bytes 0x01 and 0xAB
            // give "01AB".
            if (e.ProtocolMessage.SendDiagram != null)
                diagMsg.SendMsgData =
                    string.Join(string.Empty,
                                e.ProtocolMessage.SendDiagram.Select(b => b.ToString("X2"))).Trim();

            if (sensor != null)
            {
                diagMsg.SensorName = sensor.SensorName;
                diagMsg.ProtocolName = sensor.Link.ProtocolName;
                diagMsg.SensorAddress = sensor.SensorAddress;
            }

            switch (e.ProtocolMessage.MessageType)
            {
                // Send ticks only raise the link's send count; the return after the switch keeps
                // them out of the list.
                case MessageType.Send:
                    Link.SendAdd();
                    diagMsg.MessageType = "发送";
                    break;
                case MessageType.Receive:
                    diagMsg.MessageType = "接收";
                    
                    // A target that is not a sensor leaves the state and concentration unset.
                    if (e.IsTimeout)
                    {
                        if (sensor != null)
                            diagMsg.SensorState = sensor.SensorState;
                        // A timeout marks the link as timed out without adding to its receive
                        // count.
                        Link.LinkState = SensorLang.Instance.LinkStateTimeoutLabel;
                    }
                    else
                    {
                        // A non-timeout receive without data is dropped entirely: no count, no
                        // state change, no list entry.
                        if (e.ProtocolMessage.ReceiveDiagram == null)
                            return;

                        Link.ReceiveAdd();
                        Link.LinkState = SensorLang.Instance.LinkStateNormalLabel;

                        diagMsg.ReceiveMsgData =
                            string.Join(string.Empty,
                                        e.ProtocolMessage.ReceiveDiagram.Select(b => b.ToString("X2"))).Trim();

                        if (sensor != null)
                        {
                            diagMsg.SensorState = sensor.SensorState;
                            diagMsg.Concentration = sensor.Concentration;
                        }
                    }
                    break;
                case MessageType.Error:
                    // Errors set a fixed link state label and carry the message content as the
                    // received text.
                    Link.LinkState = "关闭";
                    diagMsg.MessageType = "错误";
                    diagMsg.ReceiveMsgData = e.ProtocolMessage.MessageContent.Trim();
                    break;
            }

            if (e.ProtocolMessage.MessageType == MessageType.Send)
                return;

            // 如果选择的连接为空 或者 选择的连接和当前的连接不一致 则返回
            if (SensorMediator.Instance.SelectedLink == null ||
                SensorMediator.Instance.SelectedLink.LinkId != Link.LinkId)
            {
                return;
            }

            if (sensor != null)
            {
                // With no sensor selected on the link, sensor ticks are not shown.
                if (Link.SelectedSensor == null)
                    return;

                if (Link.LinkId != sensor.Link.LinkId)
                    return;

                // A selected sensor with SensorId 0 lets every sensor on the link through;
                // otherwise only that sensor's ticks pass.
                if (Link.SelectedSensor.SensorId != 0 &&
                    Link.SelectedSensor.SensorId != sensor.SensorId)
                    return;
            }
            else
            {
                if (Link.LinkId != e.ProtocolMessage.LinkId)
                    return;
            }

            // The shared list is only changed inside DispatcherInvoke, on the dispatcher thread.
            DispatcherHelper.DispatcherInvoke(() =>
            {
                if (Link == null)
                    return;

                SensorMediator.Instance.DiagnoseMessages.Add(diagMsg);
                // The cap clears the whole list: adding the 501st message empties it, so display
                // restarts from nothing rather than dropping the oldest.
                if (SensorMediator.Instance.DiagnoseMessages.Count > 500)
                    SensorMediator.Instance.DiagnoseMessages.Clear();
            });
        }
    }
}
