/*
 * Contract that returns a command by name and registers a command under a name.
 */
namespace Module.Portable.Commands
{
    public interface ICommandFactory
    {
        ICommand Create(string name);

        ICommandFactory Register(string name, ICommand command);
    }
}
