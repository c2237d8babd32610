using System.Collections.Generic;
using System.Xml.Serialization;

namespace Module.Portable.Commands
{
    /// <summary>
    /// The commands of the instrument: the described ones from the configuration file
    /// (ComboCommands, each name being its combo's prefix plus the atom's name), and the command
    /// objects registered by name, which Create hands back.
    /// </summary>
    public class CommandSettings : ICommandFactory
    {
        private readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

        public CommandSettings()
        {
            ComboCommands = new List<ComboCommand>();
        }

        [XmlArrayItem("Combo")]
        public List<ComboCommand> ComboCommands { get; set; }

        /// <summary>
        /// Null for a name that was never registered.
        /// </summary>
        public ICommand Create(string name)
        {
            ICommand command;
            _commands.TryGetValue(name, out command);
            return command;
        }

        /// <summary>
        /// A name registered again takes the new command.
        /// </summary>
        public ICommandFactory Register(string name, ICommand command)
        {
            _commands[name] = command;
            return this;
        }
    }

    /// <summary>
    /// Commands sharing a name prefix.
    /// </summary>
    public class ComboCommand
    {
        [XmlAttribute]
        public string Prefix { get; set; }

        [XmlArrayItem("Atom")]
        public List<AtomCommand> Commands { get; set; }
    }

    public class AtomCommand
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }
    }
}
