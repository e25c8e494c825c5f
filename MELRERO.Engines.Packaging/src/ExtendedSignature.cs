using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using MELRERO.Core.Security.Cryptography;
using MELRERO.Core.Xml;
using MELRERO.Engines.Packaging.Properties;

namespace MELRERO.Engines.Packaging
{
   /// <summary>
   ///    Handles generating an alternate digital signing scheme for "Package Parts" that can be
   ///    verified without using ZIP stream information (i.e. uncompressed parts).
   /// </summary>
   public static class ExtendedSignature
   {
      /// <summary>
      ///    This is the root of the path used to create all parts used in signing.
      /// </summary>
      public const string BinSignaturePartPath = "/package/services/digital-signature/bin-signature/";

      /// <summary>
      ///    Standard name for the extended signature part (unique name is pre-pended).
      /// </summary>
      public const string ExtendedSignaturePartName = "STExtendedSignature.bin";

      /// <summary>
      ///    Standard name for the extended signature part including rooted path.
      /// </summary>
      public const string ExtendedSignaturePartPath = BinSignaturePartPath + ExtendedSignaturePartName;

      /// <summary>
      ///    Content type for the Extended Signature part.
      /// </summary>
      public const string SignatureContentType = "application/st.signature+bin";

      /// <summary>
      ///    Standard name for the signature manifest part (unique name is pre-pended).
      /// </summary>
      public const string SignatureManifestPartName = "STSignatureManifest.xml";

      /// <summary>
      ///    Standard name for the signature manifest part including rooted path.
      /// </summary>
      public const string SignatureManifestPartPath = BinSignaturePartPath + SignatureManifestPartName;

      /// <summary>
      ///    Add a new part to the package that contains the supplied bytes.
      /// </summary>
      internal static void AddPartContent(Package package, string partPath, byte[] contents, string contentType)
      {
         using (var targetStream = CreatePart(package, partPath, contentType).GetStream())
         {
            targetStream.Write(contents, 0, contents.Length);
         }
      }

      /// <summary>
      ///    Processes a package and adds additional marker parts to verify the signing status of parts that are not
      ///    verified by the standard OPC digital signing mechanism.
      /// </summary>
      internal static void Create(Package package, X509Certificate2 signingCertificate, HashAlgorithmName hashAlgorithm)
      {
         // Get the existing XmlDSig
         PackagePart xmlSignaturePart = GetXmlSignaturePart(package);

         // Only references carrying a Transform, plus the XML signature part itself, are digested.
         // The query is lazy, so each part is read and hashed while Serialize enumerates it. Union
         // drops repeats by default equality, and GetPart throws if a referenced part is absent.
         IEnumerable<PartDigest> partDigests = ParseXmlDsigTranformedParts(xmlSignaturePart)
            .Select(package.GetPart)
            .Union(new[] { xmlSignaturePart })
            .Select(part => PartDigest.Create(part, hashAlgorithm));

         // There are parts not signed in the normal XML dsig part, this should create a manifest an extended signature (over the manifest)
         PackagePart manifestPart = CreatePart(package, SignatureManifestPartPath, "text/xml");
         byte[] extendedSignature;

         using (var manifestStream = manifestPart.GetStream())
         {
            SignatureManifest.Serialize(manifestStream, partDigests);
         }

         // A second stream is opened so that signing starts at the first manifest byte. The write
         // stream would already be at its end. The signature covers the manifest bytes only, and
         // each part is covered through its digest.
         using (var manifestStream = manifestPart.GetStream())
         {
            extendedSignature = signingCertificate.SignData(manifestStream, hashAlgorithm);
         }

         // The signature is stored uncompressed like the manifest, so its bytes can be checked
         // without ZIP stream data.
         AddPartContent(package, ExtendedSignaturePartPath, extendedSignature, SignatureContentType);
      }

      /// <summary>
      ///    Create a package part with some consistent handling for these extended signature parts.
      /// </summary>
      internal static PackagePart CreatePart(Package package, string partPath, string contentType)
      {
         // Every extended signature part is stored NotCompressed. This keeps its stored bytes
         // equal to its content. The path must be a rooted part name such as BinSignaturePartPath
         // plus a file name.
         return package.CreatePart(new Uri(partPath, UriKind.Relative), contentType, CompressionOption.NotCompressed);
      }

      /// <summary>
      ///    Locates the XML signature part as defined by the OPC package specification. Throws an exception if
      ///    there is no relationship between the package and signing origin or a valid relationship between
      ///    the origin and signature part.
      /// </summary>
      internal static PackagePart GetXmlSignaturePart(Package package)
      {
         // This follows the OPC chain from the package to the origin part, then from the origin to
         // the signature part. If several relationships exist at either step, only the first is
         // used.
         PackageRelationship originRelationship = package
            .GetRelationshipsByType("http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin")
            .FirstOrDefault();

         if (originRelationship == null)
         {
            throw new InvalidOperationException(Resources.NoValidSignaturePart);
         }

         // GetPart throws if the origin relationship points to a part that is not in the package.
         PackageRelationship signatureRelationship = package
            .GetPart(originRelationship.TargetUri)
            .GetRelationshipsByType("http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature")
            .FirstOrDefault();

         if (signatureRelationship == null)
         {
            throw new InvalidOperationException(Resources.NoValidSignaturePart);
         }

         return package.GetPart(signatureRelationship.TargetUri);
      }


      /// <summary>
      ///    Parses the DSig Object and fetches all URIs for content using a transform (which we do not support)
      ///    and returns the URIs that are included in the signing.
      /// </summary>
      private static List<Uri> ParseXmlDsigTranformedParts(PackagePart xmlDsigPart)
      {
         var transformedParts = new List<Uri>();

         using (Stream xmlPartStream = xmlDsigPart.GetStream())
         using (XmlReader xdr = XmlReaderExtensions.CreateContentOnly(xmlPartStream))
         {
            // Only Reference elements directly under the first Manifest of the first Object are
            // scanned. The loop ends at the first following node that is not a Reference.
            xdr.ReadToDescendant("Object");

            xdr.ReadToDescendant("Manifest");
            xdr.ReadToDescendant("Reference");

            while (xdr.IsOnElement("Reference"))
            {
               Uri refUri = PackageExtensions.ToPartUri(xdr.GetAttributeAsString("URI"));

               // This returns the reader from the URI attribute to the Reference element, so
               // ReadSubtree starts at the element and not at the attribute.
               xdr.MoveToElement();
               using (XmlReader readSubtree = xdr.ReadSubtree())
               {
                  // A Transform anywhere inside the Reference, at any depth, marks its part as
                  // needing an extended digest.
                  if (readSubtree.ReadToDescendant("Transform"))
                  {
                     transformedParts.Add(refUri);
                  }
               }

               // Closing the subtree reader leaves xdr on the Reference end tag. This Read moves
               // to the node after it.
               xdr.Read();
            }
         }

         return transformedParts;
      }

      /// <summary>
      ///    Digest information about a part.
      /// </summary>
      private sealed class PartDigest
      {
         private readonly HashAlgorithmName _algorithm;
         private readonly byte[] _digest;
         private readonly Uri _partUri;

         private PartDigest(byte[] digest, Uri partUri, HashAlgorithmName algorithm)
         {
            _partUri = partUri;
            _digest = digest;
            _algorithm = algorithm;
         }

         /// <summary>
         ///    The algorithm used to create the digest.
         /// </summary>
         internal HashAlgorithmName Algorithm => _algorithm;

         /// <summary>
         ///    Path of the part associated with the digest.
         /// </summary>
         internal Uri Uri => _partUri;

         /// <summary>
         ///    Creates a hash for the given package part.
         /// </summary>
         internal static PartDigest Create(PackagePart part, HashAlgorithmName hashAlgorithm)
         {
            return new PartDigest(ComputePartHash(part, hashAlgorithm), part.Uri, hashAlgorithm);
         }

         /// <summary>
         ///    Gets the digest of the part.
         /// </summary>
         internal byte[] GetDigest()
         {
            return _digest;
         }

         /// <summary>
         ///    Computes a Digest using the specified algorithm for the supplied part.
         /// </summary>
         private static byte[] ComputePartHash(PackagePart part, HashAlgorithmName hashAlgorithm)
         {
            using (Stream partStream = part.GetStream())
            using (var memoryStream = new MemoryStream())
            using (HashAlgorithm hashAlgo = HashAlgorithm.Create(hashAlgorithm.Name))
            {
               // HashAlgorithm.Create returns null for names it does not know. The check turns
               // that into a CryptographicException before the part is read.
               if (hashAlgo == null)
               {
                  throw new CryptographicException(string.Format(CultureInfo.CurrentCulture,
                     Resources.HashAlgorithmNotSupported_1, hashAlgorithm));
               }

               // The whole part is buffered in memory, so hashing needs memory equal to the part's
               // size.
               partStream.CopyTo(memoryStream);

               return hashAlgo.ComputeHash(memoryStream.ToArray());
            }
         }
      }

      /// <summary>
      ///    Writes the signature manifest listing the digests of the signed parts.
      /// </summary>
      private static class SignatureManifest
      {
         /// <summary>
         ///    Serializes the specified file info items.
         /// </summary>
         internal static void Serialize(Stream partStream, IEnumerable<PartDigest> partDigests)
         {
            // Element order, attribute order and the writer's default UTF-8 declaration all fix
            // the bytes that get signed. There is always at least one reference, because the XML
            // signature part is always included.
            using (XmlWriter writer = XmlWriter.Create(partStream))
            {
               writer.WriteStartElement("signatureManifest");

               foreach (PartDigest partDigest in partDigests)
               {
                  writer.WriteStartElement("reference");
                  writer.WriteAttributeString("uri", partDigest.Uri.ToString());
                  writer.WriteAttributeString("digest", Convert.ToBase64String(partDigest.GetDigest()));
                  writer.WriteAttributeString("digestAlgorithm", partDigest.Algorithm.ToIdentityUrl());
                  writer.WriteEndElement();
               }

               writer.WriteEndElement();
            }
         }
      }
   }
}
