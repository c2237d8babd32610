using System;

namespace Transmission
{
    /// <summary>
    /// 编码后的数据
    /// </summary>
    public interface ITransmitter : IObservable<TransmissionMessage>, IDisposable
    {
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        void Send(byte[] data);

        /// <summary>
        /// Binds the local endpoint and starts receiving; errors are reported to observers rather
        /// than thrown.
        /// </summary>
        void Open();

        /// <summary>
        /// Raised for diagnostic messages about operations and exceptions.
        /// </summary>
        event EventHandler<DiganoseEventArgs> Tick;
    }
}
