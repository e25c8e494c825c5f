namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A client device of the site (SMS_R_System).
    /// </summary>
    public sealed class SccmClient
    {
        public SccmClient(uint resourceId, string name)
        {
            ResourceId = resourceId;
            Name = name;
        }

        public uint ResourceId { get; }

        public string Name { get; }
    }
}
