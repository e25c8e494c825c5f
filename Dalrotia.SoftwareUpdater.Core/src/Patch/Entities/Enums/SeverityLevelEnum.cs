namespace Dalrotia.SoftwareUpdater.Patch.Entities.Enums
{
    /// <summary>Patch severities a scan reports, with the engine's numbering.</summary>
    public enum SeverityLevelEnum
    {
        Unspecified = 0,
        Critical = 1,
        Important = 2,
        Moderate = 3,
        Low = 4
    }
}
