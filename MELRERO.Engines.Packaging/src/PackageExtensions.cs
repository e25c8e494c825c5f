using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;
using MELRERO.Core.Security.Cryptography;
using MELRERO.Engines.Packaging.Properties;

namespace MELRERO.Engines.Packaging
{
   /// <summary>
   ///    Extension methods to <see cref="Package" />.
   /// </summary>
   public static class PackageExtensions
   {
      /// <summary>
      /// This is the origin relationships part. SignAllPackageParts adds it to the signed set so
      /// the signature also covers the origin link.
      /// </summary>
      private const string DigitalSignatureRelationshipPartName =
         @"/package/services/digital-signature/_rels/origin.psdsor.rels";

      /// <summary>
      /// These names and content types are looked up by readers of older formats, so changing them
      /// breaks those readers.
      /// </summary>
      private const string LegacySignatureContentType = @"application/calvavex.signature+bin";
      private const string LegacySignaturePartName = "CalvavexSignature.bin";
      private const string V9CompatableSignaturePartName = "STSignature.bin";

      /// <summary>
      ///    Sign the package with the additional signatures added at the end of the package for the purpose of supporting
      ///    verification of parts that don't work with OPC's built in digital signature support because of their
      ///    compressions state.
      /// </summary>
      /// <param name="package">The package to sign.</param>
      /// <param name="signingCertificate">The certificate to use for singing.</param>
      public static void AddExternalSignaturePart(this Package package, X509Certificate2 signingCertificate)
      {
         // This overload writes only the DeltaCompatible manifest signature, using SHA-1.
         AddExternalSignaturePart(package, signingCertificate, ExtendedSignatureOptions.DeltaCompatible,
            HashAlgorithmName.SHA1);
      }

      /// <summary>
      ///    Sign the package with the additional signatures added at the end of the package for the purpose of supporting
      ///    verification of parts that don't work with OPC's built in digital signature support because of their
      ///    compressions state.
      /// </summary>
      /// <param name="package">The package to sign.</param>
      /// <param name="signingCertificate">The certificate to use for singing.</param>
      /// <param name="includeLegacySignature">
      ///    Include a signature in the legacy "CalvavexSignature.bin" file that is compatible
      ///    with RemoteData deployments.
      /// </param>
      public static void AddExternalSignaturePart(this Package package, X509Certificate2 signingCertificate,
         bool includeLegacySignature)
      {
         // This overload never adds DeltaCompatible. The V9 part is always written, and the Legacy
         // part is written only on request. Both sign the XML signature part and not a manifest.
         ExtendedSignatureOptions signatureOption = ExtendedSignatureOptions.V9Compatible;
         if (includeLegacySignature)
         {
            signatureOption |= ExtendedSignatureOptions.Legacy;
         }

         AddExternalSignaturePart(package, signingCertificate, signatureOption, HashAlgorithmName.SHA1);
      }

      /// <summary>
      ///    Sign the package with the additional signatures added at the end of the package for the purpose of
      ///    supporting backward support or verification of parts that don't work with OPC's built in digital
      ///    signature support because of their compressions state.
      /// </summary>
      /// <param name="package">The package to sign.</param>
      /// <param name="signingCertificate">The certificate to use for singing.</param>
      /// <param name="signatureOption">Set the flags for which signature options to enable.</param>
      /// <param name="hashAlgorithm">The hash algorithm used for the signatures.</param>
      public static void AddExternalSignaturePart(this Package package, X509Certificate2 signingCertificate, ExtendedSignatureOptions signatureOption, HashAlgorithmName hashAlgorithm)
      {
         Argument.NotNull(package, nameof(package));
         Argument.NotNull(signingCertificate, nameof(signingCertificate));

         // The private key is checked before any part is created, so a certificate without one
         // leaves the package untouched.
         if (!signingCertificate.HasPrivateKey)
         {
            throw new ArgumentException(Resources.MustHavePrivateKey, nameof(signingCertificate));
         }

         // ExtendedSignatureOptions is tested as bit flags, so several outputs can be requested at
         // once. The manifest parts are written first, before the V9 and Legacy parts.
         if ((signatureOption & ExtendedSignatureOptions.DeltaCompatible) ==
             ExtendedSignatureOptions.DeltaCompatible)
         {
            ExtendedSignature.Create(package, signingCertificate, hashAlgorithm);
         }

         // When neither V9Compatible nor Legacy is set, the work ends here and the XML signature
         // part is not read a second time.
         if ((signatureOption & ExtendedSignatureOptions.V9Compatible) != ExtendedSignatureOptions.V9Compatible &&
             (signatureOption & ExtendedSignatureOptions.Legacy) != ExtendedSignatureOptions.Legacy)
         {
            return;
         }

         // This throws InvalidOperationException unless the package has already been signed with
         // the OPC XML signature, for example by SignAllPackageParts.
         PackagePart xmlSignaturePart = ExtendedSignature.GetXmlSignaturePart(package);
         byte[] extendedSignature;
         // The stream belongs to the XML signature part, not a manifest. One signature over its
         // raw bytes is reused, so the V9 and Legacy parts hold identical bytes.
         using (Stream manifestStream = xmlSignaturePart.GetStream())
         {
            extendedSignature = signingCertificate.SignData(manifestStream, hashAlgorithm);
         }

         // The V9 part has a fixed path, so adding it twice to the same package throws in
         // CreatePart.
         if ((signatureOption & ExtendedSignatureOptions.V9Compatible) == ExtendedSignatureOptions.V9Compatible)
         {
            // We want to also put out the "V9 signature" part
            ExtendedSignature.AddPartContent(package,
               ExtendedSignature.BinSignaturePartPath + V9CompatableSignaturePartName, extendedSignature,
               ExtendedSignature.SignatureContentType);
         }

         if ((signatureOption & ExtendedSignatureOptions.Legacy) == ExtendedSignatureOptions.Legacy)
         {
            // This is here for backwards compatibility with RemoteData v4.8-v8.9
            string originalXmlSignatureUri = xmlSignaturePart.Uri.ToString();

            // This looks backwards, but we are trying to keep the last part of the path
            string legacySignaturePart = originalXmlSignatureUri.Replace(Path.GetFileName(originalXmlSignatureUri),
               LegacySignaturePartName);
            // The legacy part sits beside the XML signature part with only the file name changed.
            // For example, ".../xml-signature/a1.psdsxs" becomes
            // ".../xml-signature/CalvavexSignature.bin".
            ExtendedSignature.AddPartContent(package, legacySignaturePart, extendedSignature,
               LegacySignatureContentType);
         }
      }

      /// <summary>
      ///    Gets the package part using the given relationship ID specified in <paramref name="resourceId" />.
      /// </summary>
      /// <param name="opcContainer">The OPC container to get the package parts from.</param>
      /// <param name="resourceId">The resource identifier used to locate the package part.</param>
      /// <param name="packageUniquePartId">Identifier of the package relationship that leads to the part.</param>
      public static PackagePart GetPackagePart(this Package opcContainer, string resourceId, string packageUniquePartId)
      {
         Argument.NotNull(opcContainer, nameof(opcContainer));
         Argument.NotNullOrEmpty(resourceId, nameof(resourceId));
         Argument.NotNullOrEmpty(packageUniquePartId, nameof(packageUniquePartId));

         // Package.GetRelationship throws if no package-level relationship has this id.
         PackageRelationship packageRelationship = opcContainer.GetRelationship(packageUniquePartId);

         return GetPackagePart(opcContainer, packageRelationship, resourceId);
      }

      /// <summary>
      ///    Gets the package part using the given relationship ID specified in <paramref name="resourceId" />.
      /// </summary>
      /// <param name="opcContainer">The OPC container to get the package parts from.</param>
      /// <param name="partOwner">Part that owns the relationship we are trying to locate.</param>
      /// <param name="resourceId">The resource identifier used to locate the package part.</param>
      /// <param name="packageUniquePartId">Identifier of the owner's relationship that leads to the part.</param>
      public static PackagePart GetPackagePart(this Package opcContainer, PackagePart partOwner, string resourceId,
         string packageUniquePartId)
      {
         Argument.NotNull(opcContainer, nameof(opcContainer));
         Argument.NotNull(partOwner, nameof(partOwner));
         Argument.NotNullOrEmpty(resourceId, nameof(resourceId));
         Argument.NotNullOrEmpty(packageUniquePartId, nameof(packageUniquePartId));

         // The id is looked up among the owner part's relationships, not the package's.
         PackageRelationship packageRelationship = partOwner.GetRelationship(packageUniquePartId);

         return GetPackagePart(opcContainer, packageRelationship, resourceId);
      }

      /// <summary>
      ///    Gets the package part from the relationship and resource ID.
      /// </summary>
      /// <param name="opcContainer">The OPC container to get the package parts from.</param>
      /// <param name="relationship">The relationship from the owner to the part to fetch.</param>
      /// <param name="resourceId">The resource identifier used to locate the package part.</param>
      public static PackagePart GetPackagePart(this Package opcContainer, PackageRelationship relationship, string resourceId)
      {
         Argument.NotNull(opcContainer, nameof(opcContainer));
         Argument.NotNull(relationship, nameof(relationship));
         Argument.NotNullOrEmpty(resourceId, nameof(resourceId));

         // resourceId serves as the source part URI, and the relationship target is resolved
         // against it. For example, "/docs/main.xml" with target "media/a.png" gives
         // "/docs/media/a.png", while an absolute target ignores resourceId.
         Uri partUri = PackUriHelper.ResolvePartUri(new Uri(resourceId, UriKind.Relative), relationship.TargetUri);

         // Package.GetPart throws when no part exists at the resolved URI.
         return opcContainer.GetPart(partUri);
      }

      /// <summary>
      ///    Signs all parts in the given package using the given X509 certificate.
      /// </summary>
      /// <param name="package">The package with the parts to be signed.</param>
      /// <param name="signingCertificate">The certificate used to sign the package parts.</param>
      public static void SignAllPackageParts(this Package package, X509Certificate2 signingCertificate)
      {
         // SHA-1 is the default digest here.
         SignAllPackageParts(package, signingCertificate, HashAlgorithmName.SHA1);
      }

      /// <summary>
      ///    Signs all parts in the given package using the given X509 certificate.
      /// </summary>
      /// <param name="package">The package with the parts to be signed.</param>
      /// <param name="signingCertificate">The certificate used to sign the package parts.</param>
      public static void SignAllPackageParts(this Package package, X509Certificate2 signingCertificate,
         HashAlgorithmName hashAlgorithm)
      {
         Argument.NotNull(package, nameof(package));
         Argument.NotNull(signingCertificate, nameof(signingCertificate));

         if (!signingCertificate.HasPrivateKey)
         {
            throw new ArgumentException(Resources.MustHavePrivateKey, nameof(signingCertificate));
         }

         // This is a snapshot of the parts present now. Parts that signing creates later are not
         // in the list, apart from the origin part added below.
         var uris = package.GetParts()
            .Select(part => part.Uri)
            .ToList();

         Uri uri = ToPartUri(DigitalSignatureRelationshipPartName);

         // Ensure that when signing the Package Signature Origin part that is also added to the list of
         // things being signed.
         uris.Add(uri);

         // The certificate is embedded in the signature part, so checking the signature needs no
         // separate copy of it.
         PackageDigitalSignatureManager packageDigitalSignatureManager = new PackageDigitalSignatureManager(package)
         {
            CertificateOption = CertificateEmbeddingOption.InSignaturePart,
            HashAlgorithm = hashAlgorithm.ToIdentityUrl()
         };

         packageDigitalSignatureManager.Sign(uris, signingCertificate);
      }

      /// <summary>
      ///    Converts a relative part name to a Part <see cref="Uri" />.
      /// </summary>
      /// <param name="partName">Name of the part.</param>
      public static Uri ToPartUri(this string partName)
      {
         return PackUriHelper.CreatePartUri(new Uri(partName, UriKind.Relative));
      }
   }
}
