/*
 * A message body that holds exactly one resource.
 */
namespace Dalrotia.Acp.Messages.JsonApi
{
    public class SingleResourceDocument<T>
    {
        public Resource<T> Data { get; set; }
    }
}
