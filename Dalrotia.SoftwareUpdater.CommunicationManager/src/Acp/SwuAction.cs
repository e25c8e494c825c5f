/*
 * Payload of a swu-action, serialized with the names command and id. Id can only be set within
 * this assembly.
 */
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Acp
{
    [DataContract(Name = "swu-action")]
    public class SwuAction
    {
        [DataMember(Name = "command")] public string Command { get; set; }
        [DataMember(Name = "id")] public string Id { get; internal set; }
    }
}
