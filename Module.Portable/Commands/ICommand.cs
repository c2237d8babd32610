/*
 * Contract for a named device command: builds read and write request strings, recognises their
 * responses and extracts a value.
 */
namespace Module.Portable.Commands
{
    public interface ICommand
    {
        string BuildRead();

        string BuildWrite(params string[] values);

        bool IsReadResponse(string text);

        bool IsWriteResponse(string text);

        string Extract(string text);
    }
}
