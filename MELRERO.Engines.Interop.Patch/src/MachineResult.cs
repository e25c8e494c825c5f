using System.Collections.Generic;
using System.Net;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// One scanned machine: who it is, whether the scan reached it, and its products.
    /// </summary>
    public sealed class MachineResult
    {
        internal unsafe MachineResult(ST_MachineResult native)
        {
            Name = PatchScanner.ToString(native.Name);
            var address = native.IPAddress.ToArray();
            IPAddress = address.Length == 0 ? IPAddress.None : new IPAddress(address);
            DomainName = PatchScanner.ToString(native.DomainName);
            IsServer = native.IsServer != 0;
            MachineType = native.MachineType;
            ProcessorArchitecture = PatchScanner.ToString(native.ProcessorArchitecture);
            ScanResultCode = native.ScanResultCode;
            ScanResultNote = PatchScanner.ToString(native.ScanResultNote);
            ProductsResult = native.ProductResults.ToList(item => new ProductResult(item));
            IsUserScanEnable = native.IsUserScanEnable;
            UserScanResults = native.UserScanResults.ToList(item => new UserScanResult(
                PatchScanner.ToString(item.UserId),
                PatchScanner.ToString(item.UserName),
                item.ProductResults.ToList(product => new ProductResult(product))));
        }

        public string Name { get; }

        /// <summary>
        /// <see cref="System.Net.IPAddress.None"/> when the engine did not report one.
        /// </summary>
        public IPAddress IPAddress { get; }

        public string DomainName { get; }

        public bool IsServer { get; }

        public uint MachineType { get; }

        public string ProcessorArchitecture { get; }

        /// <summary>
        /// Zero when the machine was scanned; otherwise <see cref="ScanResultNote"/> says why not.
        /// </summary>
        public uint ScanResultCode { get; }

        public string ScanResultNote { get; }

        public IReadOnlyCollection<ProductResult> ProductsResult { get; }

        public bool IsUserScanEnable { get; }

        public IReadOnlyCollection<UserScanResult> UserScanResults { get; }
    }
}
