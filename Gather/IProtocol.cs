/*
 * Builds a device's request frame for a target and validates its replies.
 */
namespace Gather
{
    public interface IProtocol
    {
        string Name { get; }
        byte[] GetCommandBytes(ITarget sensor);
        bool IsValidResponse(byte[] diagram);
    }
}
