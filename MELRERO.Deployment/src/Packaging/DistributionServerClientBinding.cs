using System;
using MELRERO.Core;
using MELRERO.Core.Net;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   This class represents criteria for which client machines are bound to which distribution servers.
	/// </summary>
	[Serializable]
	public sealed class DistributionServerClientBinding
	{
		/// <summary>
		///   Underlying value for <see cref="BackupDistributionServerName" />.
		/// </summary>
		private readonly string? _backupServerName;

		/// <summary>
		///   Underlying value for <see cref="IPRange" />.
		/// </summary>
		private readonly IPRange _ipRange;

		/// <summary>
		///   Underlying value for <see cref="PrimaryDistributionServerName" />.
		/// </summary>
		private readonly string _primaryServerName;

		/// <summary>
		///   Initializes a new instance of the <see cref="DistributionServerClientBinding" /> class.
		/// </summary>
		/// <param name="ipRange">A range of IP address of client machines.</param>
		/// <param name="primaryServerName">Name of the primary distribution server for client's within the specified IP range.</param>
		/// <param name="backupServerName">Name of the backup distribution server for client's within the specified IP range.</param>
		public DistributionServerClientBinding(IPRange ipRange, string primaryServerName,
			string? backupServerName)
		{
			// An IP range and a non-empty primary server name are required.
			Argument.NotNull(ipRange, nameof(ipRange));
			Argument.NotNullOrEmpty(primaryServerName, nameof(primaryServerName));

			_ipRange = ipRange;
			_primaryServerName = primaryServerName;
			// The backup server name is stored unchecked, so it may be null or empty.
			_backupServerName = backupServerName;
		}

		/// <summary>
		///   Gets the name of the backup distribution server used for clients with IP addresses in the specified range.
		/// </summary>
		public string? BackupDistributionServerName => _backupServerName;

		/// <summary>
		///   Gets the IP range for client machines.
		/// </summary>
		public IPRange IPRange => _ipRange;

		/// <summary>
		///   Gets the name of the primary distribution server used for clients with IP addresses in the specified range.
		/// </summary>
		public string PrimaryDistributionServerName => _primaryServerName;
	}
}
