namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment
{
    /// <summary>A file version of a patch detection test.</summary>
    public class PatchFileVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
    }
}
