/*
 * Shared answer type of the IPackaging calls, with room for download information, a signature
 * verdict, a built package and an Error string.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging
{
    /// <summary>Answer of a packaging call, or the error.</summary>
    public class PackagingResults
    {
        public string Error { get; set; }
        public Guid PatchId { get; set; }
        public DownloadInformation DownloadInformation { get; set; }
        public bool IsSignatureValid { get; set; }
        public PackagingResult PackagingResult { get; set; }
    }
}
