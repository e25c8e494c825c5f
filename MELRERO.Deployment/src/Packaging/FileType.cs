using System.ComponentModel;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// Describes the type of source file for deployment into patch engines
    ///	
    /// Naming convention here is that the enumeration values must match exactly
    /// equivalent enumerations within patch engines
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Zero is the default of an unset field, so a value never assigned reads as Invalid rather
        /// than as a real source type.
        /// </summary>
        [Description("Invalid")]
        Invalid = 0,
        [Description("Calvavex Published")]
        CalvavexPublished = 1,
        /// <summary>
        /// The numbers are persisted or exchanged with patch engines, so existing values must not
        /// be renumbered.
        /// </summary>
        [Description("Packager Built")]
        PackagerBuilt = 2,
        [Description("Vendor File")]
        VendorFile = 3,
        Static = 4,
        Output = 5,
        User = 6,
        UserFile = User
    }
}
