namespace Dalrotia.Acp
{
    /// <summary>What the broker does with a request for a location that no resource handles.</summary>
    public interface IResourceNotFoundBehaviour
    {
        void Handle(Request request);

        void OnResourceRegistered(ResourceLocation location);
    }
}
