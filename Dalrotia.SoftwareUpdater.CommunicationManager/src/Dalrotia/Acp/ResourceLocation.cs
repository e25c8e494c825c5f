/*
 * Identifies a resource by host and path.
 */
namespace Dalrotia.Acp
{
    public class ResourceLocation
    {
        public string Host { get; set; }
        public string Path { get; set; }

        public override string ToString() => "acp://" + Host + Path;
    }
}
