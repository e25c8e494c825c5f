using System.Globalization;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A software update group of the site (SMS_AuthorizationList).
    /// </summary>
    public sealed class SoftwareUpdateGroup
    {
        public SoftwareUpdateGroup(uint groupId, string name, string description)
        {
            GroupId = groupId;
            Name = name;
            Description = description;
        }

        public uint GroupId { get; }

        public string Name { get; }

        public string Description { get; }

        /// <summary>
        /// The id and the name as a scheduled task stores them, "id,name".
        /// </summary>
        public string IdAndName => string.Format(CultureInfo.InvariantCulture, "{0},{1}", GroupId, Name);

        public override string ToString() => Name;
    }
}
