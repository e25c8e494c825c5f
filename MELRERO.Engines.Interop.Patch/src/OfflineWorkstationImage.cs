namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A workstation's offline disk image to scan.
    /// </summary>
    public sealed class OfflineWorkstationImage
    {
        public string ImagePath { get; set; }
    }
}
