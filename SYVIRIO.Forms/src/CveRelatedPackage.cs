using System;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Forms;

/// <summary>
/// Represents a publisher package related to a CVE
/// </summary>
internal sealed class CveRelatedPackage
{
    /// <summary>
    /// Wraps a package so its values can be shown under display names; every property except CveId
    /// reads straight through to the package.
    /// </summary>
    private readonly string _cveId;
    private readonly PackageInfo _packageInfo;

    /// <summary>
    /// Create an instance of the <see cref="CveRelatedPackage" /> class/>
    /// </summary>
    /// <param name="cveId">The CVE ID</param>
    /// <param name="packageInfo">The publisher package</param>
    public CveRelatedPackage(string cveId, PackageInfo packageInfo)
    {
        _cveId = cveId;
        _packageInfo = packageInfo;
    }

    /// <summary>
    /// The CVE ID
    /// </summary>
    public string CveId => _cveId;

    /// <summary>
    /// Indicates if the updates is superseded
    /// </summary>
    public string IsSuperseded => _packageInfo.IsSupersededYes;

    /// <summary>
    /// The package language
    /// </summary>
    public string Language => _packageInfo.Language;

    /// <summary>
    /// The product name
    /// </summary>
    public string Product => _packageInfo.ProductName;

    /// <summary>
    /// Indicates if the update was already imported into the publisher
    /// </summary>
    public string Published => _packageInfo.InWsus;

    /// <summary>
    /// The CVSS severity/base score
    /// </summary>
    public string Severity => _packageInfo.SecurityRating;

    /// <summary>
    /// The package title
    /// </summary>
    public string Title => _packageInfo.Title;

    /// <summary>
    /// The package unique ID or WSUS GUID
    /// </summary>
    public Guid UniqueId => _packageInfo.UniqueId;

    /// <summary>
    /// The package vendor name
    /// </summary>
    public string Vendor => _packageInfo.VendorName;
}
