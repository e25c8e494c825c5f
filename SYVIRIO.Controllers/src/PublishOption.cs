namespace SYVIRIO.Controllers
{
    /// <summary>
    /// How a scheduled publication treats the updates it publishes: revise an update's metadata, revise it with new
    /// content (under a new id), or publish it again.
    /// </summary>
    public enum PublishOption
    {
        Revise,
        ReviseAndUpdate,
        Republish
    }
}
