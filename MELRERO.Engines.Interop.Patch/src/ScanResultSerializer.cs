/*
 * Builds an in-memory UTF-8 XML document from a ScanResult. It writes a PatchScan root with
 * scan-level attributes and one Machine element per scanned machine. Each successfully scanned
 * machine gets an InstalledProducts list of Product elements, with service-pack data and Bulletin
 * elements from SerializeReportablePatch. A machine with a nonzero result code gets only a
 * NotScanned reason. The stream is rewound and handed to the caller, who owns it; on any exception
 * it is disposed and the exception rethrown.
 */
namespace MELRERO.Engines.Interop.Patch
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Xml;
	using MELRERO.Core;

	/// <summary>
	/// Perform serialization of <see cref="ScanResult"/>.
	/// </summary>
	public static class ScanResultSerializer
	{
		/// <summary>
		/// Serializes a <see cref="ScanResult"/> into a <see cref="Stream"/> that has raw format XML.
		/// </summary>
		/// <param name="scanResult">The <see cref="ScanResult"/> to serialize to XML.</param>
		/// <returns>A <see cref="Stream"/> with raw format XML.</returns>
		public static Stream ToRawFormatXmlStream(ScanResult scanResult)
		{
			// Validated before the stream is allocated, so a null argument leaves nothing to
			// dispose.
			Argument.NotNull(scanResult, nameof(scanResult));

			var settings = new XmlWriterSettings { Encoding = Encoding.UTF8 };
			// 8196 is only the initial capacity; the MemoryStream grows as the document requires.
			var stream = new MemoryStream(8196);
			try
			{
				// Disposing the writer flushes its buffered output into the stream.
				// XmlWriterSettings leaves CloseOutput false, so the MemoryStream stays open for
				// the seek and return below.
				using (var xmlWriter = XmlWriter.Create(stream, settings))
				{
					// The true argument writes standalone="yes" in the XML declaration.
					xmlWriter.WriteStartDocument(true);
					xmlWriter.WriteStartElement("PatchScan");

					// The attribute is omitted when the token has no value; otherwise the bytes
					// are written as Base64.
					if (scanResult.CompletionToken.GetValue() != null)
					{
						xmlWriter.WriteAttributeString("CompletionToken", Convert.ToBase64String(scanResult.CompletionToken.GetValue()));
					}

					xmlWriter.WriteAttributeString("ScannedBySid", scanResult.ScanClientSecurityIdentifier);
					xmlWriter.WriteAttributeString("ScannerVersion", scanResult.ScannerVersion.ToString());
					// RoundtripKind keeps the DateTime Kind in the text: a Utc-kind value ends
					// with "Z", while an Unspecified one carries no offset.
					xmlWriter.WriteAttributeString("XMLRevisionDate", XmlConvert.ToString(scanResult.ContentRevisionDateTimeUtc, XmlDateTimeSerializationMode.RoundtripKind));
					xmlWriter.WriteAttributeString("XMLVersion", scanResult.ContentVersion.ToString());
					xmlWriter.WriteAttributeString("utcStartDate", XmlConvert.ToString(scanResult.ScanStartDateTimeUtc, XmlDateTimeSerializationMode.RoundtripKind));
					xmlWriter.WriteAttributeString("utcEndDate", XmlConvert.ToString(scanResult.ScanEndDateTimeUtc, XmlDateTimeSerializationMode.RoundtripKind));
					xmlWriter.WriteAttributeString("ScanningDomain", scanResult.ScanHostDomainName);
					xmlWriter.WriteAttributeString("ScanningMachine", scanResult.ScanHostMachineName);

					foreach (var machineResult in scanResult.ScannedMachineResults)
					{
						xmlWriter.WriteStartElement("Machine");
						if (!String.IsNullOrEmpty(machineResult.Name))
						{
							xmlWriter.WriteAttributeString("Name", machineResult.Name);
						}

						if (!machineResult.IPAddress.Equals(System.Net.IPAddress.None)
							&& !machineResult.IPAddress.Equals(System.Net.IPAddress.IPv6None)
						)
						{
							xmlWriter.WriteAttributeString("IP", machineResult.IPAddress.ToString());
						}

						if (!String.IsNullOrEmpty(machineResult.DomainName))
						{
							xmlWriter.WriteAttributeString("Domain", machineResult.DomainName);
						}

						// A nonzero result code means there is no product data. Both NotScanned
						// and Machine are closed here, because the continue bypasses the shared
						// closing of Machine at the end of the loop.
						if (machineResult.ScanResultCode != 0)
						{
							xmlWriter.WriteStartElement("NotScanned");
							xmlWriter.WriteAttributeString("Reason", machineResult.ScanResultNote);
							xmlWriter.WriteEndElement(); // NotScanned
							xmlWriter.WriteEndElement(); // Machine

							continue; // no content to serialize
						}

						// XmlConvert writes booleans as lowercase "true" or "false".
						xmlWriter.WriteAttributeString("Server", XmlConvert.ToString(machineResult.IsServer));
						xmlWriter.WriteAttributeString("machineType", XmlConvert.ToString(machineResult.MachineType));
						xmlWriter.WriteAttributeString("processorArchitecture", machineResult.ProcessorArchitecture);

						// The "InstalledProducts" element is to enclose product elements so that a programmer can easily handle XPath PatternEvaluator when doing XML transformation.
						xmlWriter.WriteStartElement("InstalledProducts");
						foreach (ProductResult productResult in machineResult.ProductsResult)
						{
							// Ignored products produce no Product element at all.
							if (productResult.IgnoreThisProduct)
							{
								continue;
							}

							xmlWriter.WriteStartElement("Product");

							if (productResult.IsOperatingSystem)
							{
								xmlWriter.WriteAttributeString("IsOperatingSystem", "true");
							}

							if (productResult.IsCustomProduct)
							{
								xmlWriter.WriteAttributeString("Custom", "true");
							}

							// Formatted as at least four lowercase hex digits, zero-padded; for an
							// integer region of 1033 this gives "0409".
							xmlWriter.WriteAttributeString("LangID", String.Format(CultureInfo.InvariantCulture, "{0:x4}", productResult.ProductRegion));
							xmlWriter.WriteAttributeString("ProductXMLID", XmlConvert.ToString(productResult.Id));
							xmlWriter.WriteAttributeString("ProductUid", XmlConvert.ToString(productResult.Uid));
							xmlWriter.WriteAttributeString("ProductName", productResult.ProductName);
							xmlWriter.WriteAttributeString("SPName", productResult.DetectedServicePackName);
							xmlWriter.WriteAttributeString("SPUid", XmlConvert.ToString(productResult.DetectedServicePackUid));
							xmlWriter.WriteAttributeString("Ordinal", XmlConvert.ToString(productResult.DetectedSPOrdinal));
							// IsDetectedServicePackLatest is always written. LatestServicePackUid
							// appears only when the detected pack is not the latest and a
							// non-empty GUID is known.
							if (productResult.IsDetectedServicePackLatest)
							{
								xmlWriter.WriteAttributeString("IsDetectedServicePackLatest", "true");
							}
							else
							{
								xmlWriter.WriteAttributeString("IsDetectedServicePackLatest", "false");

								if (productResult.LatestServicePackUid != Guid.Empty)
								{
									xmlWriter.WriteAttributeString("LatestServicePackUid", XmlConvert.ToString(productResult.LatestServicePackUid));
								}
							}

							if (!String.IsNullOrEmpty(productResult.InstanceName))
							{
								xmlWriter.WriteAttributeString("Instance", productResult.InstanceName);
							}

							// The availableServicePacks wrapper is written only when at least one
							// applicable service pack exists, so an empty list leaves no element.
							if (productResult.ApplicableServicePacks.Count > 0)
							{
								xmlWriter.WriteStartElement("availableServicePacks");
								foreach (var reportableServicePack in productResult.ApplicableServicePacks)
								{
									xmlWriter.WriteStartElement("servicePack");
									xmlWriter.WriteAttributeString("ordinal", XmlConvert.ToString(reportableServicePack.ServicePackOrdinal));
									xmlWriter.WriteAttributeString("uid", XmlConvert.ToString(reportableServicePack.PatchSpecifier.PatchId));
									xmlWriter.WriteAttributeString("name", reportableServicePack.ServicePackName);
									xmlWriter.WriteEndElement();
								}

								xmlWriter.WriteEndElement();
							}

							// Missing bulletins come first, then not-missing and installed ones,
							// all as direct Bulletin children of Product with no wrapper element.
							SerializeReportablePatches(productResult.MissingPatches, xmlWriter);
							SerializeReportablePatches(productResult.NotMissingAndInstalledPatches, xmlWriter);

							xmlWriter.WriteEndElement(); // Product
						}

						xmlWriter.WriteEndElement(); // InstalledProducts
						xmlWriter.WriteEndElement(); // Machine
					}

					xmlWriter.WriteEndElement(); // PatchScan
					xmlWriter.WriteEndDocument();
				}

				// Writing left the position at the end; rewinding lets the caller read the
				// document from its start.
				stream.Seek(0, SeekOrigin.Begin);
				return stream;
			}
			catch (Exception)
			{
				// The stream is not returned on failure, so it is disposed here. The bare throw
				// rethrows the exception with its original stack trace.
				stream.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Writes one Bulletin element whose attributes depend on InstallState. NoTestExecuted ends
		/// the element early; otherwise identity attributes, state details, the first failed file
		/// test and registry indicators follow, in that order.
		/// </summary>
		private static void SerializeReportablePatch(ReportablePatch reportablePatch, XmlWriter writer)
		{
			writer.WriteStartElement("Bulletin");

			// Rescan attributes are written before the state check, so they also appear on
			// NoTestsDone bulletins.
			if (reportablePatch.IsRescanItem)
			{
				writer.WriteAttributeString("RescanItem", XmlConvert.ToString(true));
				writer.WriteAttributeString("DeployID", XmlConvert.ToString(reportablePatch.DeployId));
			}

			// Without executed tests, the bulletin carries only its state and a fixed note.
			// Returning early skips PatchUid, file tests and registry info.
			if (reportablePatch.InstallState == InstallState.NoTestExecuted)
			{
				writer.WriteAttributeString("InstallState", "NoTestsDone");
				writer.WriteAttributeString("Note", "There are no security hotfixes available for this product.");

				writer.WriteEndElement(); // bulletin
				return;
			}

			writer.WriteAttributeString("PatchUid", XmlConvert.ToString(reportablePatch.PatchSpecifier.PatchId));
			writer.WriteAttributeString("ID", reportablePatch.BulletinName);
			writer.WriteAttributeString("QNumber", reportablePatch.QNumber);
			writer.WriteAttributeString("PatchName", reportablePatch.PatchName);
			// The severity enum is cast to uint and written as a decimal number.
			writer.WriteAttributeString("Severity", XmlConvert.ToString((uint)reportablePatch.SeverityLevel));
			if (reportablePatch.IsCustomPatch)
			{
				writer.WriteAttributeString("Custom", "1");
			}

			if (reportablePatch.InstallState == InstallState.Installed)
			{
				writer.WriteAttributeString("InstallState", "Installed");
			}
			else if (reportablePatch.InstallState == InstallState.NotMissing)
			{
				// A not-missing patch with neither file nor registry tests executed is reported
				// with InstallState "Note" instead of "Not Missing".
				if (reportablePatch.PatchDetectionTestResults.SummaryFileTestsResult == CollectiveTestResult.NoTestsExecuted
					&& reportablePatch.PatchDetectionTestResults.SummaryRegistryTestsResult == CollectiveTestResult.NoTestsExecuted
				)
				{
					writer.WriteAttributeString("InstallState", "Note");
					writer.WriteAttributeString("Note", "Unable to determine patch status.  No file or registry tests available.  See SKB3215.");
				}
				else
				{
					writer.WriteAttributeString("InstallState", "Not Missing");
				}

				// Applicable is "true" only when every file test passed. A NoTestsExecuted or
				// failed file summary gives "false".
				writer.WriteAttributeString("Applicable", (reportablePatch.PatchDetectionTestResults.SummaryFileTestsResult == CollectiveTestResult.AllTestsPassed) ? "true" : "false");
			}
			else if (reportablePatch.InstallState == InstallState.Missing)
			{
				writer.WriteAttributeString("InstallState", "Missing");

				if (reportablePatch.PatchDetectionTestResults.ScriptTestResult == PatchScriptStatus.Missing)
				{
					// Falls back to a fixed text when the script test left no note.
					var note = String.IsNullOrEmpty(reportablePatch.PatchDetectionTestResults.ScriptTestNote) ? "Script test result was 'patch missing'." : reportablePatch.PatchDetectionTestResults.ScriptTestNote;
					writer.WriteAttributeString("Script", note);
				}

				if (reportablePatch.PatchDetectionTestResults.SummaryRegistryTestsResult == CollectiveTestResult.TestFailed)
				{
					// Likewise, a fixed text is used when the registry test left no note.
					var registryKey = String.IsNullOrEmpty(reportablePatch.PatchDetectionTestResults.RegistryTestNote) ? "At least one registry test failed." : reportablePatch.PatchDetectionTestResults.RegistryTestNote;
					writer.WriteAttributeString("RegistryKey", registryKey);
				}
			}

			// WriteAttributeString writes the file test to the Bulletin element. Only the first file
			// test is written, because repeated attribute names would make the writer throw on the
			// duplicate.
			if (reportablePatch.PatchDetectionTestResults.SummaryFileTestsResult == CollectiveTestResult.TestFailed)
			{
				foreach (var ftr in reportablePatch.PatchDetectionTestResults.FileTestResults)
				{
					writer.WriteAttributeString("File", ftr.PatchFilePath);
					writer.WriteAttributeString("VersionNeeded", ftr.PatchFileVersionNeeded.ToString());
					// VersionFound is omitted when no file version was found.
					if (ftr.PatchFileVersionFound != null)
					{
						writer.WriteAttributeString("VersionFound", ftr.PatchFileVersionFound.ToString());
					}

					// The test action and file error enums are written as their numeric values.
					writer.WriteAttributeString("FiletestMode", XmlConvert.ToString((uint)ftr.FileTestAction));
					writer.WriteAttributeString("FileDetection", XmlConvert.ToString((uint)ftr.PatchFileError));
					break;
				}
			}

			// ScannedRegistryInfo is written only if at least one indicator list is non-empty, and
			// only the first entry of each list is used.
			if ((reportablePatch.CalvavexPatchRegistryIndicator.Count > 0) || (reportablePatch.SystemPatchRegistryIndicator.Count > 0))
			{
				writer.WriteStartElement("ScannedRegistryInfo");

				if (reportablePatch.SystemPatchRegistryIndicator.Count > 0)
				{
					writer.WriteStartElement("System");

					var registryIndicator = reportablePatch.SystemPatchRegistryIndicator[0];
					if (!String.IsNullOrEmpty(registryIndicator.InstallDate))
					{
						// Under System, each value is written as its own CDATA section only when
						// non-empty, install date before installer.
						writer.WriteCData(registryIndicator.InstallDate);
					}

					if (!String.IsNullOrEmpty(registryIndicator.InstalledBy))
					{
						writer.WriteCData(registryIndicator.InstalledBy);
					}

					writer.WriteEndElement(); // system
				}

				if (reportablePatch.CalvavexPatchRegistryIndicator.Count > 0)
				{
					writer.WriteStartElement("Calvavex");
					writer.WriteStartElement("Install");

					var registryIndicator = reportablePatch.CalvavexPatchRegistryIndicator[0];
					// Under Calvavex/Install, both values are written unconditionally, installer
					// before install date, the reverse of the System order.
					writer.WriteCData(registryIndicator.InstalledBy);
					writer.WriteCData(registryIndicator.InstallDate);

					writer.WriteEndElement(); // Install
					writer.WriteEndElement(); // Calvavex
				}

				writer.WriteEndElement(); // ScannedRegistryInfo
			}

			writer.WriteEndElement(); // bulletin
		}

		private static void SerializeReportablePatches(IEnumerable<ReportablePatch> reportablePatches, XmlWriter writer)
		{
			// Bulletins are written in the enumeration order of the given sequence; an empty
			// sequence writes nothing.
			foreach (var reportablePatch in reportablePatches)
			{
				ScanResultSerializer.SerializeReportablePatch(reportablePatch, writer);
			}
		}
	}
}
