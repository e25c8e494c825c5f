/*
 * The status and message this application publishes.
 */
using System.Runtime.Serialization;

namespace Dalrotia.Acp.Resources
{
    /// <summary>
    /// "app-status" is also the type name that GetAll reports.
    /// </summary>
    [DataContract(Name = "app-status")]
    public class AppStatus
    {
        [DataMember(Name = "status")] public string Status { get; set; }
        [DataMember(Name = "message")] public string Message { get; set; }
    }
}
