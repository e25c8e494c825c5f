using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.CommunicationManager.Command.Interface;
using Dalrotia.SoftwareUpdater.Core.NamedPipe;
using ServiceStack.Text;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Command
{
    /// <summary>
    /// Asks the launcher to show a message bar: parameters are the seconds to show it and the text. False when
    /// the launcher can't be reached.
    /// </summary>
    public class SendNotificationCommand : ICommand
    {
        public List<JsonObject> InstructionList { get; set; } = new List<JsonObject>();

        public JsonObject CommandObject { get; set; }

        public bool Execute(object[] parameter)
        {
            CommandObject = new JsonObject { { "command", "SendNotification" }, { "seconds", parameter[0]?.ToString() }, { "message", parameter[1]?.ToString() } };
            InstructionList.Add(CommandObject);
            var client = NamedPipeCommunicator.Instance.GetNamedPipeClient();
            return client.SendMessage(JsonSerializer.SerializeToString(CommandObject)) != null;
        }
    }
}
