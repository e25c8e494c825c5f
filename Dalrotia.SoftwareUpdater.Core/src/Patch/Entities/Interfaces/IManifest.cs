using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces
{
    /// <summary>The engine vendor's manifest and the local component files it describes.</summary>
    public interface IManifest
    {
        ManifestReadResults ReadManifests();

        ManifestSyncResults CheckComponentSignature(string componentId, string pathToLocalFile);

        ManifestSyncResults GetComponentSyncInfo(string componentId, string pathToLocalFile);

        ManifestSyncResults SynchronizeComponent(string componentId, string pathToLocalFile);
    }
}
