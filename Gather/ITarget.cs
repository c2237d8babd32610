/*
 * Identifies a polled sensor by controller address, line number and sensor type.
 */
namespace Gather
{
    public interface ITarget
    {
        int SensorType { get; }
        byte ControllerAddress { get; }
        byte LineNumber { get; }
    }
}
