using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     The product data shared by the backend catalog and the scanned applications (see BaseProduct)
    /// </summary>
    public interface IBaseProduct
    {
        ProductsGroup Group { get; set; }
        string ProductIdDalrotia { get; set; }
        string DisplayName { get; set; }
        string ProductDefaultUrl { get; set; }
        string LatestProductVersion { get; set; }
        string ProductArchitecture { get; set; }
        string ProductLanguage { get; set; }
        string Guid { get; set; }
        string DisplayIcon { get; set; }
        string DisplayVersion { get; set; }
        string InstallPath { get; set; }
        bool IsSupported { get; set; }
    }
}
