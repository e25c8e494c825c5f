/*
 * Maps the update server's JSON-RPC 2.0 answer. The DataMember names match the protocol's
 * lowercase keys, and a JSON-RPC reply holds either result or error.
 */
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.UpdateBridge
{
    /// <summary>
    /// The update server's JSON-RPC answer: where the newer package lies, or an error.
    /// </summary>
    [DataContract]
    public class UpdateBridgeResponse
    {
        [DataMember(Name = "result")]
        public UpdateBridgeResult Result { get; set; }

        [DataMember(Name = "error")]
        public UpdateBridgeError Error { get; set; }
    }

    [DataContract]
    public class UpdateBridgeResult
    {
        [DataMember(Name = "server")]
        public string Server { get; set; }

        [DataMember(Name = "filename")]
        public string Filename { get; set; }
    }

    [DataContract]
    public class UpdateBridgeError
    {
        /// <summary>
        /// UpdateBridge also fills in an error itself, with code -32000, when no server is set or
        /// the server cannot be reached.
        /// </summary>
        [DataMember(Name = "code")]
        public int Code { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
