/*
 * Contract for a member that raises an error notification carrying ErrorEventArgs.
 */
namespace Module.Portable.Transmission
{
    public interface IRaiseErrorOccured
    {
        void RaiseErrorOccured(ErrorEventArgs e);
    }
}
