/*
 * Exposes a Tick event that carries TickEventArgs to its subscribers.
 */
using System;

namespace Gather
{
    public interface ITick
    {
        event EventHandler<TickEventArgs> Tick;
    }
}
