namespace Dalrotia.SoftwareUpdater.Patch.Entities.Enums
{
    /// <summary>Patch engine behind the business layer, chosen by the BusinessLayerType setting.</summary>
    public enum BusinessLayerType
    {
        CalvavexManaged,
        QuameniaManaged
    }
}
