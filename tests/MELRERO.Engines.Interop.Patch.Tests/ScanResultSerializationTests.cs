/*
 * Builds native scan-result structures in memory, converts them with PatchScanner.ToScanResult,
 * serialises them with ScanResultSerializer.ToRawFormatXmlStream and inspects the XML. Strings and
 * byte blobs are allocated through a GCHandleHolder that is disposed only after the XML has been
 * read. The first test covers scan-level attributes and two machines, one of them not scanned. The
 * other tests go through SerializeProduct, which wraps the given patches in one product on one
 * machine and returns that product's element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MELRERO.Engines.Interop;
using MELRERO.Engines.Interop.Patch;
using Xunit;

namespace MELRERO.Engines.Interop.Patch.Tests
{
    public unsafe class ScanResultSerializationTests
    {
        [Fact]
        public void NativeScanResult_SerializesMachinesAndLeavesUnscannedOnesWithTheirReason()
        {
            // Disposing the holder releases what it allocated, so conversion, serialisation and
            // reading of the XML all happen inside this block.
            using (var handles = new GCHandleHolder())
            {
                // The first machine has a non-zero ScanResultCode with a note, and the second has
                // an IP blob and an architecture; the assertions tell them apart by these fields.
                var machines = new[]
                {
                    new ST_MachineResult { Name = handles.Alloc("host1"), DomainName = handles.Alloc("example"), ScanResultCode = 53, ScanResultNote = handles.Alloc("Unreachable") },
                    new ST_MachineResult { Name = handles.Alloc("host2"), IPAddress = NativeBlob.Create(handles, new byte[] { 127, 0, 0, 1 }), ProcessorArchitecture = handles.Alloc("x64") },
                };
                // Times are given as UTC file times; the start time is expected back as ISO 8601
                // UTC with a trailing Z.
                var native = new ST_ScanResult
                {
                    CompletionToken = NativeBlob.Create(handles, new byte[] { 1, 2, 3 }),
                    ScanClientSecurityIdentifier = handles.Alloc("S-1-5-18"),
                    ScanStartFileTimeUtc = new DateTime(2026, 12, 13, 9, 0, 0, DateTimeKind.Utc).ToFileTimeUtc(),
                    ScanEndFileTimeUtc = new DateTime(2026, 12, 13, 9, 5, 0, DateTimeKind.Utc).ToFileTimeUtc(),
                    ScannerVersion = NativeVersion.Create(new Version(9, 3, 1, 0)),
                    ContentVersion = NativeVersion.Create(new Version(2, 0, 0, 7)),
                    ContentRevisionFileTimeUtc = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc(),
                    MachineResults = NativeArray.Create(handles, machines, (h, m) => m),
                };

                // The native structure is converted to the managed model first, and the stream
                // returned by the serializer is then loaded while the handles are still alive.
                var scanResult = PatchScanner.ToScanResult(native);
                XElement scan;
                using (var stream = ScanResultSerializer.ToRawFormatXmlStream(scanResult))
                    scan = XElement.Load(stream);

                // The three-byte token 1, 2, 3 is expected Base64-encoded, as AQID.
                Assert.Equal("AQID", (string)scan.Attribute("CompletionToken"));
                Assert.Equal("9.3.1.0", (string)scan.Attribute("ScannerVersion"));
                Assert.Equal("2026-12-13T09:00:00Z", (string)scan.Attribute("utcStartDate"));
                var first = scan.Element("Machine");
                // Machine one had no IP blob, so the IP attribute is left out rather than written
                // empty.
                Assert.Null(first.Attribute("IP"));
                // A non-zero ScanResultCode with a note gives a NotScanned child whose Reason is
                // the note text.
                Assert.Equal("Unreachable", (string)first.Element("NotScanned").Attribute("Reason"));
                // Machines are written in array order, so the second one is the first machine's
                // next sibling.
                var second = (XElement)first.NextNode;
                // The four IP bytes are written in dotted decimal form.
                Assert.Equal("127.0.0.1", (string)second.Attribute("IP"));
                Assert.Equal("x64", (string)second.Attribute("processorArchitecture"));
                // A scanned machine gets an InstalledProducts element even though it has no
                // product results.
                Assert.NotNull(second.Element("InstalledProducts"));
            }
        }

        /// <summary>
        /// Puts the patches in one product named Product with region 1033 on one machine named
        /// host, runs the same conversion and serialisation as the first test, and returns the
        /// Product element; if any element on that path is absent, the chained Element call throws
        /// NullReferenceException.
        /// </summary>
        private static XElement SerializeProduct(GCHandleHolder handles, params ST_ReportablePatch[] patches)
        {
            var product = new ST_ProductResult
            {
                ProductName = handles.Alloc("Product"),
                ProductRegion = 1033,
                MissingPatches = NativeArray<ST_ReportablePatch>.Create(handles, patches),
            };
            var machine = new ST_MachineResult { Name = handles.Alloc("host"), ProductResults = NativeArray<ST_ProductResult>.Create(handles, new[] { product }) };
            // NativeArray.Create with an identity selector builds the machine array the same way
            // as in the first test.
            var native = new ST_ScanResult { MachineResults = NativeArray.Create(handles, new[] { machine }, (h, m) => m) };
            using (var stream = ScanResultSerializer.ToRawFormatXmlStream(PatchScanner.ToScanResult(native)))
                return XElement.Load(stream).Element("Machine").Element("InstalledProducts").Element("Product");
        }

        [Fact]
        public void Bulletins_ReportTheInstallStateAndTheTestsBehindIt()
        {
            using (var handles = new GCHandleHolder())
            {
                var fileTest = new ST_FileTestResult
                {
                    PatchFilePath = handles.Alloc(@"C:\app\app.dll"),
                    PatchFileVersionNeeded = NativeVersion.Create(new Version(2, 0, 0, 0)),
                    PatchFileVersionFound = NativeVersion.Create(new Version(1, 5, 0, 0)),
                };
                // Severity, install state and summary test result are stored as raw numbers cast
                // from the enums.
                var missing = new ST_ReportablePatch
                {
                    PatchName = handles.Alloc("Fix"),
                    Severity = (ushort)SeverityLevel.Important,
                    InstallStateDesc = new MELRERO.Engines.Patch.ST_InstallStateDesc { InstallState = (byte)InstallState.Missing },
                    PatchDetectionTestResults = new MELRERO.Engines.Patch.ST_PatchDetectionTestResults
                    {
                        SummaryFileTestsResult = (byte)CollectiveTestResult.TestFailed,
                        FileTestResults = NativeArray<ST_FileTestResult>.Create(handles, new[] { fileTest }),
                    },
                };
                // The second patch is NotMissing and has no detection test results.
                var untested = new ST_ReportablePatch { PatchName = handles.Alloc("Other"), InstallStateDesc = new MELRERO.Engines.Patch.ST_InstallStateDesc { InstallState = (byte)InstallState.NotMissing } };
                // The third patch sets only its install state, with no name at all.
                var noTests = new ST_ReportablePatch { InstallStateDesc = new MELRERO.Engines.Patch.ST_InstallStateDesc { InstallState = (byte)InstallState.NoTestExecuted } };

                var product = SerializeProduct(handles, missing, untested, noTests);
                // Region 1033 is written as four hexadecimal digits: 1033 is 0x409, which gives
                // 0409.
                Assert.Equal("0409", (string)product.Attribute("LangID"));
                var bulletins = product.Elements("Bulletin").ToArray();
                // Bulletins keep the order of the MissingPatches array.
                Assert.Equal("Missing", (string)bulletins[0].Attribute("InstallState"));
                // SeverityLevel.Important is written as the number 2 rather than by name.
                Assert.Equal("2", (string)bulletins[0].Attribute("Severity"));
                // VersionNeeded and VersionFound are taken from the failed file test.
                Assert.Equal("2.0.0.0", (string)bulletins[0].Attribute("VersionNeeded"));
                Assert.Equal("1.5.0.0", (string)bulletins[0].Attribute("VersionFound"));
                // A NotMissing patch is reported with the state Note and Applicable set to false.
                Assert.Equal("Note", (string)bulletins[1].Attribute("InstallState"));
                Assert.Equal("false", (string)bulletins[1].Attribute("Applicable"));
                Assert.Equal("NoTestsDone", (string)bulletins[2].Attribute("InstallState"));
                // The third patch set nothing but its install state, and no PatchUid attribute is
                // written for it.
                Assert.Null(bulletins[2].Attribute("PatchUid"));
            }
        }

        // A failed patch with several file tests is written with its first one; the rest of the scan is not lost.
        [Fact]
        public void Bulletins_WithTwoFailedFileTests_ReportTheFirst()
        {
            using (var handles = new GCHandleHolder())
            {
                // The two tests have different paths and needed versions, so the bulletin shows
                // which of them it reports.
                var fileTests = new[]
                {
                    new ST_FileTestResult { PatchFilePath = handles.Alloc(@"C:\app\app.dll"), PatchFileVersionNeeded = NativeVersion.Create(new Version(2, 0, 0, 0)) },
                    new ST_FileTestResult { PatchFilePath = handles.Alloc(@"C:\app\lib.dll"), PatchFileVersionNeeded = NativeVersion.Create(new Version(3, 0, 0, 0)) },
                };
                var missing = new ST_ReportablePatch
                {
                    PatchName = handles.Alloc("Fix"),
                    InstallStateDesc = new MELRERO.Engines.Patch.ST_InstallStateDesc { InstallState = (byte)InstallState.Missing },
                    PatchDetectionTestResults = new MELRERO.Engines.Patch.ST_PatchDetectionTestResults
                    {
                        SummaryFileTestsResult = (byte)CollectiveTestResult.TestFailed,
                        FileTestResults = NativeArray<ST_FileTestResult>.Create(handles, fileTests),
                    },
                };

                // The bulletin carries only the first file test's path and needed version.
                var bulletin = SerializeProduct(handles, missing).Element("Bulletin");
                Assert.Equal(@"C:\app\app.dll", (string)bulletin.Attribute("File"));
                Assert.Equal("2.0.0.0", (string)bulletin.Attribute("VersionNeeded"));
            }
        }
    }
}
