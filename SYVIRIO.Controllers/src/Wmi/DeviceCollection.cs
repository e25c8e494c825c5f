namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A device collection of the site (SMS_Collection).
    /// </summary>
    public sealed class DeviceCollection
    {
        public DeviceCollection(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }
}
