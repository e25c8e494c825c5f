using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.CommunicationManager.Command.Interface;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Command
{
    /// <summary>Holds commands by number and runs one with its parameters; an unknown number runs nothing.</summary>
    public class CommandControler
    {
        private readonly Dictionary<int, ICommand> commands = new Dictionary<int, ICommand>();

        public void SetCommand(int id, ICommand command)
        {
            commands[id] = command;
        }

        public bool Execute(int id, params object[] parameter)
        {
            return commands.TryGetValue(id, out ICommand command) && command.Execute(parameter);
        }
    }
}
