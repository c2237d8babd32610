/*
 * Contract exposing one event for a port being found and one for a port not being found.
 */
using System;

namespace Module.Portable.Transmission
{
    public interface IProbe
    {
        event EventHandler PortFound;
        event EventHandler PortNotFound;
    }
}
