namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A distribution point of the site: its server name and its NAL path.
    /// </summary>
    public sealed class DistributionPoint
    {
        public DistributionPoint(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string Path { get; }
    }
}
