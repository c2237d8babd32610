// Stands in for Prism 4's Microsoft.Practices.Prism.Events (IEventAggregator, EventAggregator, EventBase): only the members this project calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Base of the events the aggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// Hands out one instance of each event type, created on first request.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
