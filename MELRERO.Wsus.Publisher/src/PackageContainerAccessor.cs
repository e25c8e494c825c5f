/*
 * Reads parts of a signed, versioned package container file after checking its certificates and
 * signatures once in Create, the only way to get an instance. The accessor stores just the file
 * name, so each read method reopens the container, opens one named part, decodes it with
 * EncodedFile and parses the XML before disposing everything. The parsed parts are patch download
 * methods keyed by numeric id, the package index, and raw SoftwareDistributionPackage XML filtered
 * by GUID. Version and publish date come from the container itself. Nothing is cached between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;
using MELRERO.Core.Xml;
using MELRERO.Engines.Catalog;
using MELRERO.Engines.Crypto;

namespace MELRERO.Wsus.Publisher
{
  internal sealed class PackageContainerAccessor
  {
    private readonly String _containerFileName;

    private PackageContainerAccessor(String containerFileName)
    {
      _containerFileName = containerFileName;
    }

    public String ContainerFileName => _containerFileName;

    /// <summary>
    /// Verification runs on a container that is disposed right away, so a corrupt or badly signed
    /// file fails here. Later reads reopen the file without verifying it again.
    /// </summary>
    internal static PackageContainerAccessor Create(String opcContainerFileName)
    {
      using (VersionedContainerAccessor contentCatalogAccessor = VersionedContainerAccessor.Create(opcContainerFileName))
      {
        contentCatalogAccessor.VerifyCertificatesAndSignatures();
      }

      return new PackageContainerAccessor(opcContainerFileName);
    }

    /// <summary>
    /// The caller's delegate does the parsing. The reader and streams are disposed only after its
    /// task completes, so the delegate must finish reading before its task ends and must not keep
    /// the reader.
    /// </summary>
    internal async Task<IReadOnlyCollection<TResult>> GetApplicationAsync<TResult>(Func<XmlReader, CancellationToken, Task<IReadOnlyCollection<TResult>>> parseApplications, CancellationToken cancellationToken)
    {
      using (VersionedContainerAccessor containerAccessor = VersionedContainerAccessor.Create(_containerFileName))
      using (System.IO.Stream inputStream = containerAccessor.OpenPart("/v1.0/applicationDigest/applicationDigests.obf"))
      using (System.IO.Stream decodeStream = EncodedFile.GetDecodeStream(inputStream))
      using (System.Xml.XmlReader reader = decodeStream.CreateContentOnly())
      {
        return await parseApplications(reader, cancellationToken).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Maps each patch's numeric id to its download method, read from the deployment part.
    /// </summary>
    internal IReadOnlyDictionary<Int32, DownloadMethod> GetDownloadMethods()
    {
      using (VersionedContainerAccessor contentCatalogAccessor = VersionedContainerAccessor.Create(_containerFileName))
      using (System.IO.Stream inputStream = contentCatalogAccessor.OpenPart("/deployment/patchDeployments.obf"))
      using (System.IO.Stream decodeStream = EncodedFile.GetDecodeStream(inputStream))
      {
        return GetDownloadMethods(decodeStream);
      }
    }

    internal IReadOnlyCollection<PackageInfo> GetIndex()
    {
      using (VersionedContainerAccessor contentCatalogAccessor = VersionedContainerAccessor.Create(_containerFileName))
      using (System.IO.Stream inputStream = contentCatalogAccessor.OpenPart("/v1.0/index/index0_1_0.obf"))
      using (System.IO.Stream decodeStream = EncodedFile.GetDecodeStream(inputStream))
      {
        PackageIndexParser parser = new PackageIndexParser(decodeStream);
        return parser.ParsePackageIndex();
      }
    }

    /// <summary>
    /// Reads only the container's own metadata and opens no part.
    /// </summary>
    internal (Version Version, DateTime PublishedOn) GetVersionInformation()
    {
      using (VersionedContainerAccessor contentCatalogAccessor = VersionedContainerAccessor.Create(_containerFileName))
      {
        Version version = contentCatalogAccessor.Version;
        DateTime publishedOn = contentCatalogAccessor.PublishedOn;

        return (version, publishedOn);
      }
    }

    /// <summary>
    /// Keeps only those packages whose PackageID is in wsusIdCollection. Other entries are read and
    /// dropped.
    /// </summary>
    internal Dictionary<Guid, PublicationContent> GetWsusPackageContent(ISet<Guid> wsusIdCollection)
    {
      using (VersionedContainerAccessor contentCatalogAccessor = VersionedContainerAccessor.Create(_containerFileName))
      using (System.IO.Stream inputStream = contentCatalogAccessor.OpenPart("/v1.0/sdp/sdpEntries.obf"))
      using (System.IO.Stream decodeStream = EncodedFile.GetDecodeStream(inputStream))
      {
        return GetWsusPackageContent(decodeStream, wsusIdCollection);
      }
    }

    private static Dictionary<Int32, DownloadMethod> GetDownloadMethods(System.IO.Stream stream)
    {
      // The capacity only presizes the table. More entries still fit, and a part with no patch
      // element gives an empty dictionary.
      Dictionary<Int32, DownloadMethod> downloadMethods = new Dictionary<Int32, DownloadMethod>(43000);
      using (XmlReader reader = stream.CreateContentOnly())
      {
        reader.ReadToDescendant("patch");
        while (reader.IsOnElement("patch"))
        {
          (Int32 numericId, DownloadMethod downloadMethod) downloadEntry = GetDownloadMethods(reader);
          // Add throws ArgumentException if two patch elements share an id.
          downloadMethods.Add(downloadEntry.numericId, downloadEntry.downloadMethod);

          reader.ReadToNextSibling("patch");
        }
      }
      return downloadMethods;
    }

    /// <summary>
    /// Attributes are read from the outer reader, which is still on the patch element. Disposing
    /// the subtree reader leaves the outer reader at the element's end, so the caller's
    /// ReadToNextSibling moves on from there.
    /// </summary>
    private static (Int32 numericId, DownloadMethod downloadMethod) GetDownloadMethods(XmlReader reader)
    {
      using (XmlReader subReader = reader.ReadSubtree())
      {
        subReader.MoveToContent();

        Int32 numericId = reader.GetAttributeAsInt32("id");
        // A missing downloadMethod attribute becomes DownloadOnAccess. A present value is cast to
        // the enum as is.
        DownloadMethod downloadMethod = ParseDownloadMethod(reader.GetOptionalAttributeAsInt32("downloadMethod"));

        return (numericId, downloadMethod);
      }
    }

    private static Dictionary<Guid, PublicationContent> GetWsusPackageContent(System.IO.Stream stream, ISet<Guid> wsusIds)
    {
      Dictionary<Guid, PublicationContent> xmlContent = new Dictionary<Guid, PublicationContent>();

      System.IO.Stream underlyingStream = stream; // since the reader is the last guy out, we have to close the stream...

      XmlReaderSettings settings = new XmlReaderSettings();
      settings.IgnoreComments = true;
      settings.IgnoreProcessingInstructions = true;
      settings.IgnoreWhitespace = true;
      // With CloseInput set, disposing the reader also closes the decoded stream.
      settings.CloseInput = true;
      using (XmlReader reader = XmlReader.Create(underlyingStream, settings))
      {
        // A part without the catalog root element is rejected before any package is read.
        if (reader.ReadToFollowing("smc:SystemsManagementCatalog") == false)
        {
          throw new System.IO.InvalidDataException(Properties.Resources.InvalidCatalogFormat);
        }

        reader.ReadToDescendant("smc:SoftwareDistributionPackage");
        // The loop makes no read of its own. The helper moves the reader past each package, and
        // null means the package was not asked for.
        while (reader.IsOnElement("SoftwareDistributionPackage"))
        {
          var wp = GetWsusPackageContent(reader, wsusIds);
          if (wp != null)
          {
            // Each kept package has its raw XML as the first value and null as the second. A
            // duplicate PackageID makes Add throw.
            xmlContent.Add(wp.Item1, new PublicationContent(wp.Item2, null));
          }
        }
      }

      return xmlContent;
    }

    /// <summary>
    /// Returns the package's GUID and full outer XML when wsusIds contains that GUID, otherwise
    /// null. Either way it leaves the reader past the element.
    /// </summary>
    private static Tuple<Guid, String> GetWsusPackageContent(XmlReader reader, ISet<Guid> wsusIds)
    {
      Boolean needToKeep = false;
      String rawXmlData;
      Guid packageId;

      using (XmlReader subReader = reader.ReadSubtree())
      {
        subReader.MoveToContent();

        rawXmlData = subReader.ReadOuterXml();
        // seek the PackageID attribute manually and look the package up by GUID (which is unique)
        Int32 seek = rawXmlData.IndexOf("PackageID", StringComparison.Ordinal);
        Int32 first = rawXmlData.IndexOf("\"", seek, StringComparison.Ordinal) + 1;
        Int32 second = rawXmlData.IndexOf("\"", first, StringComparison.Ordinal);
        String packageIdValue = rawXmlData.Substring(first, second - first).Trim();
        packageId = new Guid(packageIdValue);
        needToKeep = wsusIds.Contains(packageId);
      }

      // Closing the subtree leaves the reader on the element's end tag. This Read moves it to the
      // next sibling package or to the parent's end tag.
      reader.Read();

      if (needToKeep == false)
      {
        return null;
      }

      return new Tuple<Guid, String>(packageId, rawXmlData);
    }

    /// <summary>
    /// A null value maps to DownloadOnAccess.
    /// </summary>
    private static DownloadMethod ParseDownloadMethod(Int32? value)
    {
      if (value.HasValue)
      {
        return (DownloadMethod)value.Value;
      }

      return DownloadMethod.DownloadOnAccess;
    }
  }
}
