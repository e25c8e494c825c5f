/*
 * One action offered to the user: label, position, and the request to make when it is chosen.
 */
using System.Runtime.Serialization;
using ServiceStack.Text;

namespace Dalrotia.Acp.Resources
{
    /// <summary>
    /// Wire type name "quickaction".
    /// </summary>
    [DataContract(Name = "quickaction")]
    public class QuickAction
    {
        [DataMember(Name = "text")] public string Text { get; set; }
        [DataMember(Name = "order")] public int Order { get; set; }
        [DataMember(Name = "action-verb")] public string ActionVerb { get; set; }
        [DataMember(Name = "action-uri")] public string ActionUri { get; set; }
        /// <summary>
        /// Free-form JSON sent along with the action's request.
        /// </summary>
        [DataMember(Name = "action-payload")] public JsonObject ActionPayload { get; set; }
        [DataMember(Name = "enabled")] public bool Enabled { get; set; }
    }
}
