namespace MELRERO.Engines.Interop.Patch
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The result of a scan.
	/// </summary>
	public sealed class ScanResult
	{
		/// <summary>
		/// All state is set once in the constructor and is never changed afterwards; the collection
		/// and Version references are stored as given, not copied.
		/// </summary>
		private readonly CompletionToken _completionToken;
		private readonly DateTime _contentRevisionDateTimeUtc;
		private readonly Version _contentVersion;
		private readonly string _scanClientSecurityIdentifier;
		private readonly DateTime _scanEndDateTimeUtc;
		private readonly string _scanHostDomainName;
		private readonly string _scanHostMachineName;
		private readonly IReadOnlyCollection<MachineResult> _scannedMachineResults;
		private readonly Version _scannerVersion;
		private readonly DateTime _scanStartDateTimeUtc;

		/// <summary>
		/// Internal so that only this assembly builds results, typically from a marshaled native
		/// scan result. No argument is checked here, so null strings, versions or collections reach
		/// consumers unchanged, and the serializer dereferences several of them.
		/// </summary>
		internal ScanResult(
			CompletionToken completionToken,
			string scanClientSecurityIdentifier,
			DateTime scanStartDateTimeUtc,
			DateTime scanEndDateTimeUtc,
			Version scannerVersion,
			DateTime contentRevisionDateTimeUtc,
			Version contentVersion,
			string scanHostDomainName,
			string scanHostMachineName,
			IReadOnlyCollection<MachineResult> scannedMachineResults)
		{
			this._completionToken = completionToken;
			this._scanClientSecurityIdentifier = scanClientSecurityIdentifier;
			this._scanStartDateTimeUtc = scanStartDateTimeUtc;
			this._scanEndDateTimeUtc = scanEndDateTimeUtc;
			this._scannerVersion = scannerVersion;
			this._contentRevisionDateTimeUtc = contentRevisionDateTimeUtc;
			this._contentVersion = contentVersion;
			this._scanHostDomainName = scanHostDomainName;
			this._scanHostMachineName = scanHostMachineName;
			// The serializer enumerates this collection directly, so a null value makes
			// serialization fail.
			this._scannedMachineResults = scannedMachineResults;
		}

		/// <summary>
		/// Gets the token value associated with the results.
		/// </summary>
		public CompletionToken CompletionToken { get { return this._completionToken; } }

		/// <summary>
		/// Gets the UTC date/time of the detection content revision.
		/// </summary>
		public DateTime ContentRevisionDateTimeUtc { get { return this._contentRevisionDateTimeUtc; } }

		/// <summary>
		/// Gets the auto-incrementing version of the content revision.
		/// </summary>
		public Version ContentVersion { get { return this._contentVersion; } }

		/// <summary>
		/// Gets the security identifier of the process that executed the security scan.
		/// </summary>
		public string ScanClientSecurityIdentifier { get { return this._scanClientSecurityIdentifier; } }

		/// <summary>
		/// Gets the UTC date/time that the scan was completed.
		/// </summary>
		public DateTime ScanEndDateTimeUtc { get { return this._scanEndDateTimeUtc; } }

		/// <summary>
		/// Gets the Active Directory domain name of the machine hosting the security scan.
		/// </summary>
		public string ScanHostDomainName { get { return this._scanHostDomainName; } }

		/// <summary>
		/// Get the machine name of the host machine scanning.
		/// </summary>
		public string ScanHostMachineName { get { return this._scanHostMachineName; } }

		/// <summary>
		/// Gets the results of scanning machines (the managed equivalent to IScanResults).
		/// </summary>
		public IReadOnlyCollection<MachineResult> ScannedMachineResults { get { return this._scannedMachineResults; } }

		/// <summary>
		/// Gets the version of the scanner that performed the security scan.
		/// </summary>
		public Version ScannerVersion { get { return this._scannerVersion; } }

		/// <summary>
		/// Gets the UTC date/time that the scan was initiated.
		/// </summary>
		public DateTime ScanStartDateTimeUtc { get { return this._scanStartDateTimeUtc; } }
	}
}
