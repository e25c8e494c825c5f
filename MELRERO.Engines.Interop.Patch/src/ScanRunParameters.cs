/*
 * Holds the settings for one patch scan run as a sealed, mutable set of properties: which
 * machines, domains, ranges and offline images to scan, which to exclude, which products and Q
 * numbers to include or skip, and how results are filtered and formatted. The constructor sets
 * defaults through the same setters callers use, and every other field keeps its CLR default until
 * assigned. Plain flags and the enum-like values are stored as given. Reference-typed setters run
 * Argument checks before storing, and list setters store a ToArray snapshot. No setter reads
 * another property, so assignment order does not matter, and nothing here checks combinations such
 * as an id that is both included and excluded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MELRERO.Core;
using MELRERO.Core.Net;
using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Parameters needed to run the Scan.
    /// </summary>
    public sealed class ScanRunParameters
    {
        /// <summary>
        /// Each field backs exactly one property below. The array fields hold the snapshot taken by
        /// their setter, or null if that setter was never called.
        /// </summary>
        private ActiveDirectoryOrganizationalUnit[] _activeDirectoryOrganizationalUnits;
        private bool _addLocalhostIfNoMachines;
        private CompletionToken _completionToken;
        private ConnectionMethod _connectionMethod;
        private bool _createNetworkShareIfMissing;
        private DiagnosticTraceFilter _diagnosticTraceFilter;
        private string[] _domainsExcludedFromScan;
        private bool _enableUserLevelScan;
        private Credential _globalTargetMachineCredential;
        private string[] _hostNamesExcludedFromScan;
        private IPAddress[] _iPAddressesExcludedFromScan;
        private IPAddressRangeInfo[] _iPAddressRange;
        private IPRange[] _iPAddressRangesExcludedFromScan;
        private int _numberOfThreads;
        private string[] _organizationalUnitsExcludedFromScan;
        private PatchScanHistoryFilter _patchInstallStateFilter;
        private PatchTypeSeverityFilter[] _patchTypeSeverityFilters;
        private int _pingDelay;
        private int[] _productExcludesByFamilyId;
        private int[] _productExcludesByproductId;
        private int[] _productExcludesByVendorId;
        private int[] _productExcludesByVersionId;
        private int[] _productIncludesByFamilyId;
        private int[] _productIncludesByproductId;
        private int[] _productIncludesByVendorId;
        private int[] _productIncludesByVersionId;
        private bool _reportPreviewPatches;
        private bool _reportReplacedPatches;
        private WindowsDomainInfo[] _scanDomains;
        private LocalSubnetInfo _scanEntireLocalSubnet;
        private QNumber[] _scanForQNumbers;
        private QNumber[] _scanIgnoreQNumbers;
        private ScanItemsFilter _scanItemsFilter;
        private OutputType _scanResultFormat;
        private string _securityIdentifier;
        private HostedOfflineImage[] _targetMachineHostedOfflineImages;
        private HostNameInfo[] _targetMachinesByHostName;
        private IPAddressInfo[] _targetMachinesByIPAddress;
        private OfflineWorkstationImage[] _targetMachinesByWorkstationOfflineImages;
        private TargetMachineTypeScanFilter _typeOfTargetMachinesToScan;
        private bool _useBrowseOnly;
        private bool _reportCveForPatches;

        /// <summary>
        /// Defaults applied through the property setters, so the range checks on NumberOfThreads
        /// and PingDelay also guard these values. Array-valued properties are left null until
        /// assigned, so readers must allow for null as well as empty.
        /// </summary>
        public ScanRunParameters()
        {
            // Only these values are set here; CreateNetworkShareIfMissing, UseBrowseOnly and
            // ReportReplacedPatches are not, so they start false.
            AddLocalhostIfNoMachines = true;
            // Each non-bool value-type property other than the two ints gets an explicit default
            // here, so none of them depends on what its zero value means.
            ConnectionMethod = ConnectionMethod.Legacy;
            DiagnosticTraceFilter = DiagnosticTraceFilter.NoDiagnosticTrace;
            EnableUserLevelScan = true;
            // Must stay within the 0 to 128 range enforced by the NumberOfThreads setter, or
            // construction throws.
            NumberOfThreads = 64;
            // Results default to missing patches only; callers wanting other install states must
            // override this.
            PatchInstallStateFilter = PatchScanHistoryFilter.MissingOnly;
            // Must stay within the 0 to 60 range enforced by the PingDelay setter, or construction
            // throws.
            PingDelay = 5;
            ReportPreviewPatches = true;
            ScanItemsFilter = ScanItemsFilter.ProductListAndPatches;
            ScanResultFormat = OutputType.Xml5;
            TypeOfTargetMachinesToScan = TargetMachineTypeScanFilter.ServersAndWorkstations;
            // Matches the field's default; stated so that every reporting flag is set explicitly
            // here.
            ReportCveForPatches = false;
        }

        #region Support

        /// <summary>
        /// Each list-valued setter copies its input with ToArray, so later changes to the caller's
        /// collection do not reach these parameters. The getter returns the stored array itself, so
        /// a caller that casts it back to an array can still write into it. Setting null throws, so
        /// a property can't be cleared back to null after it has been assigned.
        /// </summary>
        public IReadOnlyList<ActiveDirectoryOrganizationalUnit> ActiveDirectoryOrganizationalUnits
        {
            get { return _activeDirectoryOrganizationalUnits; }
            set
            {
                Argument.NotNull(value, "ActiveDirectoryOrganizationalUnits");
                // ToArray reads the input once, so the stored contents are those of value at the
                // moment of assignment.
                _activeDirectoryOrganizationalUnits = value.ToArray();
            }
        }

        /// <summary>
        /// No check is made and nothing else here reads this flag. The constructor sets it to true.
        /// </summary>
        public bool AddLocalhostIfNoMachines
        {
            get { return _addLocalhostIfNoMachines; }
            set { _addLocalhostIfNoMachines = value; }
        }

        public CompletionToken CompletionToken
        {
            get { return _completionToken; }
            // Null is rejected here even though the field starts out null, so "not set" can only
            // mean "never assigned".
            set
            {
                Argument.NotNull(value, "CompletionToken");
                _completionToken = value;
            }
        }

        public ConnectionMethod ConnectionMethod
        {
            get { return _connectionMethod; }
            // The value is stored without a range check, so any value of the type is accepted.
            set { _connectionMethod = value; }
        }

        public bool CreateNetworkShareIfMissing
        {
            get { return _createNetworkShareIfMissing; }
            // No default is set in the constructor, so this stays false unless assigned.
            set { _createNetworkShareIfMissing = value; }
        }

        public DiagnosticTraceFilter DiagnosticTraceFilter
        {
            get { return _diagnosticTraceFilter; }
            set { _diagnosticTraceFilter = value; }
        }

        public IReadOnlyList<string> DomainsExcludedFromScan
        {
            get { return _domainsExcludedFromScan; }
            set
            {
                // The null check comes first, so the element check is never handed a null list.
                Argument.NotNull(value, "DomainsExcludedFromScan");
                // Null or empty names are rejected, so every stored exclusion holds text;
                // duplicates are kept as given.
                Argument.ElementsNotNullOrEmpty(value, "DomainsExcludedFromScan");
                // The copy is taken only after both checks pass, so a rejected list leaves the
                // earlier value, or null, in place.
                _domainsExcludedFromScan = value.ToArray();
            }
        }

        public bool EnableUserLevelScan
        {
            get { return _enableUserLevelScan; }
            set { _enableUserLevelScan = value; }
        }

        /// <summary>
        /// Null is rejected on assignment, so any per-target credential scheme has to use another
        /// property rather than a null global credential.
        /// </summary>
        public Credential GlobalTargetMachineCredential
        {
            get { return _globalTargetMachineCredential; }
            set
            {
                Argument.NotNull(value, "GlobalTargetMachineCredential");
                _globalTargetMachineCredential = value;
            }
        }

        public IReadOnlyList<string> HostNamesExcludedFromScan
        {
            get { return _hostNamesExcludedFromScan; }
            set
            {
                Argument.NotNull(value, "HostNamesExcludedFromScan");
                // Names get no trimming, case folding or duplicate removal and are stored exactly
                // as given.
                Argument.ElementsNotNullOrEmpty(value, "HostNamesExcludedFromScan");
                _hostNamesExcludedFromScan = value.ToArray();
            }
        }

        public IReadOnlyList<IPAddress> IPAddressesExcludedFromScan
        {
            get { return _iPAddressesExcludedFromScan; }
            set
            {
                Argument.NotNull(value, "IPAddressesExcludedFromScan");
                // Unlike the string lists, no per-element check is made here, so a null entry
                // inside the list is stored along with the rest.
                _iPAddressesExcludedFromScan = value.ToArray();
            }
        }

        public IReadOnlyList<IPAddressRangeInfo> IPAddressRange
        {
            get { return _iPAddressRange; }
            set
            {
                Argument.NotNull(value, "IPAddressRange");
                // Nothing here compares these ranges with IPAddressRangesExcludedFromScan; overlap
                // between them is left to whatever reads both lists.
                _iPAddressRange = value.ToArray();
            }
        }

        public IReadOnlyList<IPRange> IPAddressRangesExcludedFromScan
        {
            get { return _iPAddressRangesExcludedFromScan; }
            set
            {
                Argument.NotNull(value, "IPAddressRangesExcludedFromScan");
                // Excluded ranges are stored as given, with only the list itself checked for null.
                _iPAddressRangesExcludedFromScan = value.ToArray();
            }
        }

        public int NumberOfThreads
        {
            get { return _numberOfThreads; }
            set
            {
                // Accepted range is 0 to 128, both bounds inclusive.
                Argument.InRange(value, 0, 128, "NumberOfThreads");
                // For example, 0 and 128 are both stored, while 129 or -1 throw and leave the
                // previous value, 64 by default, unchanged.
                _numberOfThreads = value;
            }
        }

        public IReadOnlyList<string> OrganizationalUnitsExcludedFromScan
        {
            get { return _organizationalUnitsExcludedFromScan; }
            set
            {
                Argument.NotNull(value, "OrganizationalUnitsExcludedFromScan");
                // Same checks as the domain and host-name exclusions: no null list, no null or
                // empty entry.
                Argument.ElementsNotNullOrEmpty(value, "OrganizationalUnitsExcludedFromScan");
                _organizationalUnitsExcludedFromScan = value.ToArray();
            }
        }

        public PatchScanHistoryFilter PatchInstallStateFilter
        {
            get { return _patchInstallStateFilter; }
            // No check on assignment; the constructor default is MissingOnly.
            set { _patchInstallStateFilter = value; }
        }

        public IReadOnlyList<PatchTypeSeverityFilter> PatchTypeSeverityFilters
        {
            get { return _patchTypeSeverityFilters; }
            set
            {
                Argument.NotNull(value, "PatchTypeSeverityFilters");
                // Only the list is checked for null; its filter entries are not inspected here.
                _patchTypeSeverityFilters = value.ToArray();
            }
        }

        public int PingDelay
        {
            get { return _pingDelay; }
            set
            {
                // Accepted range is 0 to 60, both bounds inclusive; the unit is not fixed by
                // this class.
                Argument.InRange(value, 0, 60, "PingDelay");
                // For example, 60 is stored, but 61 throws and the previous value, 5 by default,
                // stays.
                _pingDelay = value;
            }
        }

        /// <summary>
        /// Every product filter id must be positive, so 0 or a negative number throws instead of
        /// being taken as a wildcard. Each of the eight include and exclude lists is checked the
        /// same way.
        /// </summary>
        public IReadOnlyList<int> ProductExcludesByFamilyId
        {
            get { return _productExcludesByFamilyId; }
            set
            {
                Argument.NotNull(value, "ProductExcludesByFamilyId");
                // ElementsPositive runs after NotNull. A list such as {3, 0} throws because of the
                // 0, and nothing from it is stored.
                Argument.ElementsPositive(value, "ProductExcludesByFamilyId");
                _productExcludesByFamilyId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductExcludesByproductId
        {
            get { return _productExcludesByproductId; }
            set
            {
                Argument.NotNull(value, "ProductExcludesByproductId");
                // An empty list passes both checks and is stored as an empty array, which a reader
                // can tell apart from never assigning (null).
                Argument.ElementsPositive(value, "ProductExcludesByproductId");
                _productExcludesByproductId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductExcludesByVendorId
        {
            get { return _productExcludesByVendorId; }
            set
            {
                Argument.NotNull(value, "ProductExcludesByVendorId");
                Argument.ElementsPositive(value, "ProductExcludesByVendorId");
                _productExcludesByVendorId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductExcludesByVersionId
        {
            get { return _productExcludesByVersionId; }
            set
            {
                Argument.NotNull(value, "ProductExcludesByVersionId");
                // Version ids go through the same positive-only check as the family, product and
                // vendor lists.
                Argument.ElementsPositive(value, "ProductExcludesByVersionId");
                _productExcludesByVersionId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductIncludesByFamilyId
        {
            get { return _productIncludesByFamilyId; }
            set
            {
                Argument.NotNull(value, "ProductIncludesByFamilyId");
                // Nothing here keeps an include list and its matching exclude list from sharing an
                // id. Both lists are stored as given.
                Argument.ElementsPositive(value, "ProductIncludesByFamilyId");
                _productIncludesByFamilyId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductIncludesByproductId
        {
            get { return _productIncludesByproductId; }
            set
            {
                Argument.NotNull(value, "ProductIncludesByproductId");
                Argument.ElementsPositive(value, "ProductIncludesByproductId");
                _productIncludesByproductId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductIncludesByVendorId
        {
            get { return _productIncludesByVendorId; }
            set
            {
                Argument.NotNull(value, "ProductIncludesByVendorId");
                Argument.ElementsPositive(value, "ProductIncludesByVendorId");
                _productIncludesByVendorId = value.ToArray();
            }
        }

        public IReadOnlyList<int> ProductIncludesByVersionId
        {
            get { return _productIncludesByVersionId; }
            set
            {
                Argument.NotNull(value, "ProductIncludesByVersionId");
                // As with the other id lists, duplicates are kept, so {7, 7} is stored with two
                // entries.
                Argument.ElementsPositive(value, "ProductIncludesByVersionId");
                _productIncludesByVersionId = value.ToArray();
            }
        }

        public bool ReportPreviewPatches
        {
            get { return _reportPreviewPatches; }
            // Set to true by the constructor, unlike ReportReplacedPatches.
            set { _reportPreviewPatches = value; }
        }

        public bool ReportReplacedPatches
        {
            get { return _reportReplacedPatches; }
            // Not set by the constructor, so replaced patches are left out of the report until
            // this is assigned true.
            set { _reportReplacedPatches = value; }
        }

        public IReadOnlyList<WindowsDomainInfo> ScanDomains
        {
            get { return _scanDomains; }
            set
            {
                Argument.NotNull(value, "ScanDomains");
                // Entries are not inspected, and WindowsDomainInfo accepts null for its name and
                // both credentials, so an entry with a null DomainName is stored here unchanged.
                _scanDomains = value.ToArray();
            }
        }

        /// <summary>
        /// Holds a single object rather than a flag; null is rejected, so leaving the subnet
        /// unscanned means never assigning it.
        /// </summary>
        public LocalSubnetInfo ScanEntireLocalSubnet
        {
            get { return _scanEntireLocalSubnet; }
            set
            {
                Argument.NotNull(value, "ScanEntireLocalSubnet");
                _scanEntireLocalSubnet = value;
            }
        }

        public IReadOnlyList<QNumber> ScanForQNumbers
        {
            get { return _scanForQNumbers; }
            set
            {
                Argument.NotNull(value, "ScanForQNumbers");
                // This list and ScanIgnoreQNumbers are independent, so a Q number can appear in
                // both. Nothing here decides which one takes effect.
                _scanForQNumbers = value.ToArray();
            }
        }

        public IReadOnlyList<QNumber> ScanIgnoreQNumbers
        {
            get { return _scanIgnoreQNumbers; }
            set
            {
                Argument.NotNull(value, "ScanIgnoreQNumbers");
                // Only the list is checked for null; entries, including duplicates, are kept as
                // given.
                _scanIgnoreQNumbers = value.ToArray();
            }
        }

        public ScanItemsFilter ScanItemsFilter
        {
            get { return _scanItemsFilter; }
            // Stored without a check; the constructor default is ProductListAndPatches.
            set { _scanItemsFilter = value; }
        }

        public OutputType ScanResultFormat
        {
            get { return _scanResultFormat; }
            // Stored without a check; the constructor default is Xml5.
            set { _scanResultFormat = value; }
        }

        /// <summary>
        /// Only null is checked; an empty string is accepted and stored.
        /// </summary>
        public string SecurityIdentifier
        {
            get { return _securityIdentifier; }
            set
            {
                Argument.NotNull(value, "SecurityIdentifier");
                _securityIdentifier = value;
            }
        }

        public IReadOnlyList<HostedOfflineImage> TargetMachineHostedOfflineImages
        {
            get { return _targetMachineHostedOfflineImages; }
            set
            {
                Argument.NotNull(value, "TargetMachineHostedOfflineImages");
                // Like the other target lists, only the list itself is checked for null before the
                // snapshot is taken.
                _targetMachineHostedOfflineImages = value.ToArray();
            }
        }

        public IReadOnlyList<HostNameInfo> TargetMachinesByHostName
        {
            get { return _targetMachinesByHostName; }
            set
            {
                Argument.NotNull(value, "TargetMachinesByHostName");
                // Host names here are not compared with HostNamesExcludedFromScan, so a name can
                // be both targeted and excluded in these parameters.
                _targetMachinesByHostName = value.ToArray();
            }
        }

        public IReadOnlyList<IPAddressInfo> TargetMachinesByIPAddress
        {
            get { return _targetMachinesByIPAddress; }
            set
            {
                Argument.NotNull(value, "TargetMachinesByIPAddress");
                // Same handling as the host-name targets: the list must not be null, and its
                // entries are stored as given.
                _targetMachinesByIPAddress = value.ToArray();
            }
        }

        public IReadOnlyList<OfflineWorkstationImage> TargetMachinesByWorkstationOfflineImages
        {
            get { return _targetMachinesByWorkstationOfflineImages; }
            set
            {
                Argument.NotNull(value, "TargetMachinesByWorkstationOfflineImages");
                // Offline workstation images are kept apart from TargetMachineHostedOfflineImages,
                // and each list is snapshotted on its own.
                _targetMachinesByWorkstationOfflineImages = value.ToArray();
            }
        }

        public TargetMachineTypeScanFilter TypeOfTargetMachinesToScan
        {
            get { return _typeOfTargetMachinesToScan; }
            // Stored without a check; the constructor default is ServersAndWorkstations.
            set { _typeOfTargetMachinesToScan = value; }
        }

        public bool UseBrowseOnly
        {
            get { return _useBrowseOnly; }
            // Not set by the constructor, so this stays false unless assigned.
            set { _useBrowseOnly = value; }
        }

        /// <summary>
        /// When true, CVE data is reported for patches. Default false.
        /// </summary>
        public bool ReportCveForPatches
        {
            get { return _reportCveForPatches; }
            set { _reportCveForPatches = value; }
        }

        #endregion

    }
}
