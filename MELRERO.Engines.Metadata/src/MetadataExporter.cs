/*
 * Wraps the native metadata exporter's COM interface. Create makes the exporter and initializes it
 * with a catalog path, a licence code and trace settings. Each Find method then asks it for one
 * record or for a list of identifiers changed since a baseline. Every native answer arrives as a
 * SafeHGlobalHandle that Get checks and a using block frees, so each Find copies what it needs
 * into managed objects before it returns. Dispose releases the COM object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using MELRERO.Core;
using MELRERO.Core.Win32;
using MELRERO.Engines.Interop;
using MELRERO.Engines.Metadata.Properties;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// Reads patch, product and bulletin metadata from a catalog through the native metadata
	/// exporter.
	/// </summary>
	public sealed class MetadataExporter : IDisposable
	{
		/// <summary>
		/// Set to null by Dispose, so a second Dispose call does nothing.
		/// </summary>
		private IMetadataExporter5 _exporter;

		private MetadataExporter(IMetadataExporter5 exporter)
		{
			_exporter = exporter;
		}

		/// <summary>
		/// Creates the exporter and opens <paramref name="catalogPath"/> with the licence code.
		/// </summary>
		/// <exception cref="MetadataException">The exporter could not be created or initialized.</exception>
		public static unsafe MetadataExporter Create(SourceLevels traceLevel, string traceFilePath, string catalogPath, SecureString licenseCode)
		{
			Argument.NotNullOrEmpty(catalogPath, nameof(catalogPath));
			Argument.NotNull(licenseCode, nameof(licenseCode));

			var iid = NativeMethods.IID_IMetadataExporter5;
			// Success needs both a zero status and a non-null interface. The uint status is cast
			// to int for the exception, so codes with the high bit set become negative HRESULTs.
			uint status = NativeMethods.CreateMetadataExporter(ref iid, out IMetadataExporter5 exporter);
			if (status != 0 || exporter == null)
				throw new MetadataException(Resources.FailedToCreateMetadataExporter, (int)status);

			// Wrapped before initialization, so the catch below can release the COM object through
			// Dispose if anything after this point throws.
			var metadataExporter = new MetadataExporter(exporter);
			// The licence code is copied into unmanaged memory as a NUL-terminated Unicode string
			// only for the Initialize call. The finally block zeroes and frees it on every path,
			// success or failure.
			IntPtr license = Marshal.SecureStringToGlobalAllocUnicode(licenseCode);
			try
			{
				using (var handles = new GCHandleHolder())
				{
					var parameters = new ST_InitializationParameters2
					{
						CatalogPath = handles.Alloc(catalogPath),
						LicensingPassword = (char*)license,
						TraceParameters = NativeTraceParameters.Create(handles, traceLevel, traceFilePath,
							(uint)(traceLevel == SourceLevels.Off ? TraceOptions.None : TraceOptions.DateTime), 5242880),
					};
					// The catalog path pointer is pinned by the handles, so Initialize has to be
					// called inside this using block.
					Check(exporter.Initialize(ref parameters), Resources.FailedToInitializeMetadataExporter);
				}

				return metadataExporter;
			}
			catch (Exception)
			{
				metadataExporter.Dispose();
				throw;
			}
			finally
			{
				Marshal.ZeroFreeGlobalAllocUnicode(license);
			}
		}

		public unsafe CatalogReleaseDetail FindCatalogReleaseDetail()
		{
			using (var result = Get(_exporter.GetCatalogReleaseDetail(out var handle), handle, Resources.FailedToGetCatalogReleaseDetail))
			{
				var detail = (ST_CatalogReleaseDetail*)result.DangerousGetHandle();
				// A build time of zero becomes DateTime.MinValue rather than a real date.
				return new CatalogReleaseDetail(detail->CatalogVersion.ToVersion(), ToDate(detail->DateTimeBuilt) ?? DateTime.MinValue);
			}
		}

		public IReadOnlyList<string> FindBulletinsChangedSince(DateTime baseline)
		{
			// ToFileTimeUtc treats a Local or Unspecified baseline as local time and converts it
			// to UTC before the exporter compares against it.
			using (var result = Get(_exporter.GetBulletinsChangedSince(ToFileTime(baseline), out var handle), handle, Resources.FailedToGetBulletinIdentifiers))
				return ReadStrings(result);
		}

		public unsafe BulletinDetail FindBulletinDetail(string bulletinId)
		{
			Argument.NotNullOrEmpty(bulletinId, nameof(bulletinId));
			// The id string stays pinned for the whole statement, which covers the native call and
			// the reading of its result.
			fixed (char* id = bulletinId)
			using (var result = Get(_exporter.GetBulletinDetail(id, out var handle), handle, Resources.FailedToGetBulletinDetail))
			{
				var detail = (ST_BulletinDetail*)result.DangerousGetHandle();
				// Posted or revised dates that are zero become DateTime.MinValue, and the patch
				// Guids are copied unchanged.
				return new BulletinDetail(ToString(detail->Id), ToString(detail->Title), ToString(detail->Summary), ToString(detail->BulletinPage),
					ToDate(detail->DatePosted) ?? DateTime.MinValue, ToDate(detail->DateRevised) ?? DateTime.MinValue,
					detail->Patches.ToList(patch => patch));
			}
		}

		public IReadOnlyList<Guid> FindPatchesChangedSince(DateTime baseline)
		{
			using (var result = Get(_exporter.GetPatchesChangedSince(ToFileTime(baseline), out var handle), handle, Resources.FailedToGetPatchIdentifiers))
				return ReadArray<Guid>(result);
		}

		public unsafe PatchDetail93 FindPatchDetail(Guid patchUid)
		{
			using (var result = Get(_exporter.GetPatchDetail(ref patchUid, out var handle), handle, Resources.FailedToGetPatchDetail))
			{
				var detail = (ST_PatchDetail*)result.DangerousGetHandle();
				// Release or update dates that are zero become DateTime.MinValue, and each native
				// integer flag reads as true when it is nonzero.
				var patch = new PatchDetail93(detail->Uid, ToString(detail->Name), ToString(detail->KBNumber),
					ToDate(detail->DateReleased) ?? DateTime.MinValue, ToDate(detail->DateUpdated) ?? DateTime.MinValue,
					detail->Uninstallable != 0, detail->IsDownloadable != 0, detail->IsSignedByVendor != 0, detail->IsDeployable != 0,
					detail->Severity, detail->PatchType, ToString(detail->InformationalComment));
				// A null Url pointer gives a null Uri. A string that is not an absolute URI makes
				// new Uri throw UriFormatException, and the using block still frees the native
				// result.
				foreach (var download in detail->LanguageDownloads.ToList(item => new DownloadDetail(item.LanguageId,
					ToString(item.CalvavexFileName), item.Url == null ? null : new Uri(ToString(item.Url)), item.Size)))
				{
					patch.AddLanguageDownload(download);
				}

				foreach (var level in detail->ServicePackLevelsOfAffectedProducts.ToList(item => new AffectedServicePackLevelOfAProduct(item.ProductId, item.ServicePackUid)))
				{
					patch.AddServicePackLevelsOfAffectedProduct(level);
				}

				return patch;
			}
		}

		public IReadOnlyList<uint> FindProductIdsChangedSince(DateTime baseline)
		{
			using (var result = Get(_exporter.GetProductIdsChangedSince(ToFileTime(baseline), out var handle), handle, Resources.FailedToGetProductIdentifiers))
				return ReadArray<uint>(result);
		}

		public unsafe ProductDetail FindProductDetail(uint productId)
		{
			using (var result = Get(_exporter.GetProductDetail(productId, out var handle), handle, Resources.FailedToGetProductDetail))
			{
				var detail = (ST_ProductDetail*)result.DangerousGetHandle();
				// The end-of-life and updated dates stay null when they are zero, unlike the
				// created date, which falls back to DateTime.MinValue.
				var product = new ProductDetail(detail->ProductId, detail->ParentId, ToString(detail->ProductName), ToDate(detail->EndOfLifeDate),
					detail->LifecycleUrl == null ? null : new Uri(ToString(detail->LifecycleUrl)), detail->LegacyProductBit,
					ToDate(detail->CreatedDate) ?? DateTime.MinValue, ToDate(detail->UpdatedDate));
				// Service pack levels get the same date rules: a zero end-of-life or updated date
				// stays null, and a zero created date becomes DateTime.MinValue.
				foreach (var level in detail->ServicePackLevels.ToList(item => new ServicePackLevel93(item.ServicePackUid, ToString(item.ServicePackName),
					item.ServicePackOrdinal, ToDate(item.EndOfLifeDate), ToDate(item.CreatedDate) ?? DateTime.MinValue, ToDate(item.UpdatedDate),
					item.IsSignedByVendor != 0, item.IsDeployable != 0)))
				{
					product.AddServicePackLevel(level);
				}

				return product;
			}
		}

		public unsafe VendorDetail FindVendorDetail(uint vendorId)
		{
			using (var result = Get(_exporter.GetVendorDetail(vendorId, out var handle), handle, Resources.FailedToGetVendorDetail))
			{
				var detail = (ST_VendorDetail*)result.DangerousGetHandle();
				return new VendorDetail(detail->VendorId, ToString(detail->VendorName));
			}
		}

		public unsafe FamilyDetail FindFamilyDetail(uint familyId)
		{
			using (var result = Get(_exporter.GetFamilyDetail(familyId, out var handle), handle, Resources.FailedToGetFamilyDetail))
			{
				var detail = (ST_FamilyDetail*)result.DangerousGetHandle();
				return new FamilyDetail(detail->FamilyId, detail->ParentId, ToString(detail->FamilyName));
			}
		}

		public unsafe VersionDetail FindVersionDetail(uint versionId)
		{
			using (var result = Get(_exporter.GetVersionDetail(versionId, out var handle), handle, Resources.FailedToGetVersionDetail))
			{
				var detail = (ST_VersionDetail*)result.DangerousGetHandle();
				// MinorVersion is read only when HasMinorVersion is nonzero, so a missing minor
				// version gives null rather than 0.
				return new VersionDetail(detail->VersionId, detail->ParentId, ToString(detail->VersionAlias), detail->MajorVersion,
					detail->HasMinorVersion != 0 ? detail->MinorVersion : (uint?)null);
			}
		}

		public void Dispose()
		{
			// Only a COM object is released, and the field is cleared in either case.
			if (_exporter != null && Marshal.IsComObject(_exporter))
				Marshal.ReleaseComObject(_exporter);
			_exporter = null;
		}

		private static void Check(int hr, string message)
		{
			if (hr < 0)
				throw new MetadataException(message, hr);
		}

		/// <summary>
		/// On failure, any handle the exporter returned is disposed before the exception is thrown.
		/// On success the caller owns the handle and frees it through its using block.
		/// </summary>
		private static SafeHGlobalHandle Get(int hr, SafeHGlobalHandle result, string message)
		{
			if (hr < 0)
			{
				result?.Dispose();
				throw new MetadataException(message, hr);
			}

			return result;
		}

		private static unsafe IReadOnlyList<T> ReadArray<T>(SafeHGlobalHandle result) where T : unmanaged
		{
			// The handle points at a NativeArray<T>, and the identity selector copies each element
			// out, which is why T is restricted to unmanaged types.
			return ((NativeArray<T>*)result.DangerousGetHandle())->ToList(item => item);
		}

		private static unsafe IReadOnlyList<string> ReadStrings(SafeHGlobalHandle result)
		{
			return ((NativeStringArray*)result.DangerousGetHandle())->ToArray();
		}

		private static unsafe string ToString(char* value) => value == null ? null : new string(value);

		/// <summary>
		/// Zero stands for no date, and each caller picks between keeping null and falling back to
		/// DateTime.MinValue.
		/// </summary>
		private static DateTime? ToDate(long fileTimeUtc) => fileTimeUtc == 0 ? (DateTime?)null : DateTime.FromFileTimeUtc(fileTimeUtc);

		private static FILETIME ToFileTime(DateTime value)
		{
			long fileTime = value.ToFileTimeUtc();
			// Splits the 64-bit FILETIME into its low and high 32-bit halves, and unchecked keeps
			// the low half's bit pattern. For 0x180000000, for example, the low half is
			// int.MinValue (bits 0x80000000) and the high half is 1.
			return new FILETIME { dwLowDateTime = unchecked((int)fileTime), dwHighDateTime = (int)(fileTime >> 32) };
		}
	}
}
