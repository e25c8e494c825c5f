/*
 * One call to a resource: method, location and body, answered through the handler that the broker
 * attaches.
 */
namespace Dalrotia.Acp
{
    public class Request
    {
        public string Method { get; set; }
        public ResourceLocation Location { get; set; }
        public object Body { get; set; }
        /// <summary>
        /// Set by the broker on dispatch; it travels with the request while the request is queued.
        /// </summary>
        internal ResponseHandler ResponseHandler { get; set; }

        public static Request Create(string method, string host, string path, object body)
        {
            return new Request { Method = method, Location = new ResourceLocation { Host = host, Path = path }, Body = body };
        }

        public void Respond(int status, object body)
        {
            // With no handler attached, the answer is dropped.
            ResponseHandler?.Invoke(new Response { Status = status, Body = body });
        }
    }
}
