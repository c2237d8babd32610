using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Event
{
    /// <summary>
    /// Asks the camera pop-up to close; the payload is the sensor id as a string, or "" for any.
    /// </summary>
    public class CameraAutoCloseEvent : CompositePresentationEvent<object>
    {
    }
}
