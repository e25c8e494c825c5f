/*
 * Points from one resource to another by type and id.
 */
namespace Dalrotia.Acp.Messages.JsonApi
{
    public class Relationship
    {
        public string Type { get; set; }
        public string Id { get; set; }
    }
}
