/*
 * Contract for a gatherer that polls its Targets through Protocol and Transmitter, raising Tick
 * and Stopped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Transmission;


namespace Gather
{
    public interface IGather:ITick, IDisposable
    {
        IProtocol Protocol { get; set; }
        List<ITarget> Targets{get;}
        int SendInterval { get; set; }
        int Tolerance { get; set; }
        ITransmitter Transmitter { set; get; }

        event EventHandler Stopped;
    }
}
