/*
 * A service pack of a PatchProduct, with its id, ordinal and end-of-life date. All its dates are
 * kept as strings and are not parsed.
 */
namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>A service pack level of a changed product.</summary>
    public class ServicepackLevel
    {
        public string ServicePackName { get; set; }
        public string ServicePackId { get; set; }
        public int ServicePackOrdinal { get; set; }
        public string EndOfLifeDate { get; set; }
        public string CreatedDateCalvavex { get; set; }
        public string UpdatedDateCalvavex { get; set; }
    }
}
