/*
 * Reads a package index from a stream into PackageInfo objects, one for each "package" element.
 * ParsePackageIndex walks these elements in document order and hands each to ParsePackage.
 * ParsePackage reads only that element's attributes, derives the optional facts and fills defaults
 * for any that are absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Xml;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// Reads the package index of a catalog: one "package" element a package, its facts as attributes.
  /// </summary>
  internal sealed class PackageIndexParser
  {
    private readonly Stream _stream;

    internal PackageIndexParser(Stream stream)
    {
      Argument.NotNull(stream, nameof(stream));
      _stream = stream;
    }

    internal IReadOnlyCollection<PackageInfo> ParsePackageIndex()
    {
      var packages = new List<PackageInfo>();
      using (XmlReader reader = _stream.CreateContentOnly())
      {
        // Moves to the first package element at any depth. When there is none, the loop below does
        // not run and an empty list is returned.
        reader.ReadToDescendant("package");
        while (reader.IsOnElement("package"))
        {
          packages.Add(ParsePackage(reader));
          // ParsePackage leaves the reader on the element itself, so this skips the element's
          // children and stops on the next package with the same parent. Packages nested deeper,
          // or under another parent, are not reached.
          reader.ReadToNextSibling("package");
        }
      }
      return packages;
    }

    private static PackageInfo ParsePackage(XmlReader reader)
    {
      // Guid's constructor throws FormatException on a malformed id. Absent optional attributes
      // fall back to defaults: language "en", patch id and counts 0, flags false.
      var package = new PackageInfo
      {
        PackageId = new Guid(reader.GetAttributeAsString("id")),
        Title = reader.GetAttributeAsString("title"),
        Description = reader.GetOptionalAttributeAsString("description"),
        VendorName = reader.GetAttributeAsString("vendor"),
        ProductName = reader.GetAttributeAsString("product"),
        Language = reader.GetOptionalAttributeAsString("language") ?? "en",
        CreationDate = reader.GetAttributeAsDateTime("created"),
        PatchId = reader.GetOptionalAttributeAsInt32("patchId") ?? 0,
        BulletinId = reader.GetOptionalAttributeAsString("bulletinId"),
        KBArticle = reader.GetOptionalAttributeAsString("kbArticle"),
        CveId = reader.GetOptionalAttributeAsString("cveId"),
        IavaIds = reader.GetOptionalAttributeAsString("iavaIds"),
        SecurityRating = reader.GetOptionalAttributeAsString("severity"),
        MoreInfoUrl = reader.GetOptionalAttributeAsString("moreInfoUrl"),
        IsBundle = reader.GetOptionalAttributeAsBoolean("bundle") ?? false,
        IsDetectoid = reader.GetOptionalAttributeAsBoolean("detectoid") ?? false,
        BundledCount = reader.GetOptionalAttributeAsInt32("bundledCount") ?? 0,
        ContainingBundlesCount = reader.GetOptionalAttributeAsInt32("containingBundles") ?? 0,
        IsSuperseded = reader.GetOptionalAttributeAsBoolean("superseded") ?? false,
      };
      // With no classification attribute the property keeps its default value. Enum.Parse is
      // case-sensitive here and throws ArgumentException for a name the enum does not have.
      var classification = reader.GetOptionalAttributeAsString("classification");
      if (classification != null)
      {
        package.Classification = (PackageUpdateClassification)Enum.Parse(typeof(PackageUpdateClassification), classification);
      }
      var topOfChain = reader.GetOptionalAttributeAsString("topOfSupersededChain");
      package.TopOfSupersededChain = topOfChain == null ? (Guid?)null : new Guid(topOfChain);
      // A space-separated list of ids: "id1  id2" gives two Guids, because the empty entry from
      // the double space is dropped. Without the attribute, SupersededPackages stays null.
      var superseded = reader.GetOptionalAttributeAsString("supersedes");
      if (superseded != null)
      {
        package.SupersededPackages = superseded.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(id => new Guid(id)).ToList();
      }
      // An InstallationFile and a DownloadSize are set only when a file name is given; otherwise
      // DownloadSize keeps BytesToUnitSymbol.Empty. A missing size gives 0, and the file takes the
      // package's language, which is "en" when none was read.
      var fileName = reader.GetOptionalAttributeAsString("fileName");
      if (fileName != null)
      {
        package.InstallationFile = new InstallationFile
        {
          FileName = fileName,
          OriginUri = reader.GetOptionalAttributeAsString("originUri"),
          Digest = reader.GetOptionalAttributeAsString("digest"),
          Size = reader.GetOptionalAttributeAsString("size") == null ? 0 : reader.GetAttributeAsInt64("size"),
          Language = package.Language,
        };
        package.DownloadSize = new BytesToUnitSymbol(package.InstallationFile.Size);
      }
      return package;
    }
  }
}
