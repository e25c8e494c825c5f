/*
 * Holds a nested reply object: ResponseObject wraps a P carrying headers, a status list and a Body
 * whose errors list gives each error's detail, status and title as text. The status list is typed
 * as object, so its entries keep whatever shape they arrive in.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.ConfigurationChangeResponse
{
    public class Headers
    {
        [DataMember(Name = "Content-Type")]
        public string ContentType { get; set; }
        [DataMember]
        public string Etag { get; set; }
    }

    public class Error
    {
        [DataMember]
        public string detail { get; set; }
        [DataMember]
        public string status { get; set; }
        [DataMember]
        public string title { get; set; }
    }

    public class Body
    {
        [DataMember]
        public List<Error> errors { get; set; }
    }

    public class P
    {
        [DataMember]
        public Body body { get; set; }
        [DataMember]
        public Headers headers { get; set; }
        [DataMember]
        public List<object> status { get; set; }
    }

    public class ResponseObject
    {
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public P p { get; set; }
        [DataMember]
        public string r { get; set; }
    }
}
