/*
 * Contract for a command that holds a JSON command object and a list of JSON instructions, run
 * through Execute with untyped parameters.
 */
using ServiceStack.Text;
using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Command.Interface
{
    public interface ICommand
    {
        List<JsonObject> InstructionList { get; set; }
        JsonObject CommandObject { get; set; }
        bool Execute(object[] parameter);
    }
}
