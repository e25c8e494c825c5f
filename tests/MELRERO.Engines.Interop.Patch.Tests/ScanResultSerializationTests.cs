using System;
using System.IO;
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
            using (var handles = new GCHandleHolder())
            {
                var machines = new[]
                {
                    new ST_MachineResult { Name = handles.Alloc("host1"), DomainName = handles.Alloc("example"), ScanResultCode = 53, ScanResultNote = handles.Alloc("Unreachable") },
                    new ST_MachineResult { Name = handles.Alloc("host2"), IPAddress = NativeBlob.Create(handles, new byte[] { 127, 0, 0, 1 }), ProcessorArchitecture = handles.Alloc("x64") },
                };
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

                var scanResult = PatchScanner.ToScanResult(native);
                XElement scan;
                using (var stream = ScanResultSerializer.ToRawFormatXmlStream(scanResult))
                    scan = XElement.Load(stream);

                Assert.Equal("AQID", (string)scan.Attribute("CompletionToken"));
                Assert.Equal("9.3.1.0", (string)scan.Attribute("ScannerVersion"));
                Assert.Equal("2026-12-13T09:00:00Z", (string)scan.Attribute("utcStartDate"));
                var first = scan.Element("Machine");
                Assert.Null(first.Attribute("IP"));
                Assert.Equal("Unreachable", (string)first.Element("NotScanned").Attribute("Reason"));
                var second = (XElement)first.NextNode;
                Assert.Equal("127.0.0.1", (string)second.Attribute("IP"));
                Assert.Equal("x64", (string)second.Attribute("processorArchitecture"));
                Assert.NotNull(second.Element("InstalledProducts"));
            }
        }
    }
}
