namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging
{
    /// <summary>Answer of the engine's download information for several patches.</summary>
    public class PackagingResultsEx
    {
    }
}
