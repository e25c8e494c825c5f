/*
 * Holds one site deployment package's id, name, description and source path as read-only values
 * set once.
 */
namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A deployment package of the site (SMS_SoftwareUpdatesPackage).
    /// </summary>
    public sealed class DeploymentPackage
    {
        /// <summary>
        /// No value is checked; nulls are kept as given.
        /// </summary>
        public DeploymentPackage(string packageId, string name, string description, string sourcePath)
        {
            PackageId = packageId;
            Name = name;
            Description = description;
            SourcePath = sourcePath;
        }

        public string PackageId { get; }

        public string Name { get; }

        public string Description { get; }

        public string SourcePath { get; }
    }
}
