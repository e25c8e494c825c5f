using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   This class identifies criteria for which distribution servers should receive client machines, if any.
	/// </summary>
	[Serializable]
	public sealed class DistributionServerConfiguration
	{
		/// <summary>
		/// Underlying value for <see cref="DistributionServerClientBindings"/>.
		/// </summary>
		private readonly DistributionServerClientBinding[]? _distributionServerClientBindings;

		/// <summary>
		///   Underlying value for <see cref="DistributionServerErrorRetry" />.
		/// </summary>
		private readonly DistributionServerErrorRetry _distributionServerErrorRetry;

		/// <summary>
		///   Underlying value for <see cref="DistributionServers" />.
		/// </summary>
		private readonly DistributionServerParameter[]? _distributionServers;

		/// <summary>
		///   Underlying value for <see cref="SpecificDistributionServer" />.
		/// </summary>
		private readonly DistributionServerParameter? _specificDistributionServer;

		/// <summary>
		///   Underlying value for <see cref="StaggerStartMinutes" />.
		/// </summary>
		private readonly int? _staggerStartMinutes;

		/// <summary>
		///   Underlying value for <see cref="UseVendorSiteAsBackup" />.
		/// </summary>
		private readonly bool _useVendorSiteAsBackup;

		/// <summary>
		///   Initializes a new instance of the <see cref="DistributionServerConfiguration" /> class.
		/// </summary>
		/// <param name="distributionServerErrorRetry">
		///   The distribution server <see cref="DistributionServerErrorRetry" />.
		/// </param>
		/// <param name="staggerStartMinutes"><see cref="StaggerStartMinutes" />.</param>
		/// <param name="useVendorSiteAsBackup"><see cref="UseVendorSiteAsBackup" />.</param>
		/// <param name="specificDistributionServer">The SpecificDistributionServer.</param>
		public DistributionServerConfiguration(
			DistributionServerErrorRetry distributionServerErrorRetry,
			int? staggerStartMinutes, bool useVendorSiteAsBackup,
			DistributionServerParameter? specificDistributionServer)
		{
			// staggerStartMinutes is not range-checked. Null means no stagger value was given.
			this._distributionServerErrorRetry = distributionServerErrorRetry;
			this._staggerStartMinutes = staggerStartMinutes;
			this._useVendorSiteAsBackup = useVendorSiteAsBackup;
			// Without a specific server, DistributionServers and SpecificDistributionServer both
			// stay null. This constructor never sets client bindings.
			if (specificDistributionServer == null)
				return;
			// A specific server also becomes the single entry in DistributionServers, so readers
			// of either property see it.
			this._distributionServers = [specificDistributionServer];
			this._specificDistributionServer = specificDistributionServer;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="DistributionServerConfiguration" /> class.
		/// </summary>
		/// <param name="distributionServerErrorRetry">
		///   The distribution server <see cref="DistributionServerErrorRetry" />.
		/// </param>
		/// <param name="staggerStartMinutes"><see cref="StaggerStartMinutes" />.</param>
		/// <param name="useVendorSiteAsBackup"><see cref="UseVendorSiteAsBackup" />.</param>
		/// <param name="distributionServerClientBindings">
		///   <see cref="DistributionServerClientBinding" />.
		/// </param>
		/// <param name="distributionServers">The distributionServer <see cref="DistributionServers" />. </param>
		/// <param name="specificDistributionServer">The SpecificDistributionServer.</param>
		public DistributionServerConfiguration(
			DistributionServerErrorRetry distributionServerErrorRetry, int? staggerStartMinutes,
			bool useVendorSiteAsBackup,
			IReadOnlyCollection<DistributionServerClientBinding> distributionServerClientBindings,
			IReadOnlyCollection<DistributionServerParameter> distributionServers,
			DistributionServerParameter? specificDistributionServer)
		{
			// This overload requires at least one binding and at least one server. Without
			// bindings, the other constructor must be used.
			Argument.NotNullOrEmpty(distributionServerClientBindings,
				nameof(distributionServerClientBindings));
			Argument.NotNullOrEmpty(distributionServers, nameof(distributionServers));

			this._distributionServerErrorRetry = distributionServerErrorRetry;
			this._staggerStartMinutes = staggerStartMinutes;
			this._useVendorSiteAsBackup = useVendorSiteAsBackup;
			// ToArray takes a snapshot, so later changes to the caller's collections do not show
			// here.
			this._distributionServerClientBindings = distributionServerClientBindings.ToArray();
			this._distributionServers = distributionServers.ToArray();
			// Here the specific server is kept separately and is not added to DistributionServers.
			this._specificDistributionServer = specificDistributionServer;
		}

		/// <summary>
		///   Gets collection of <see cref="DistributionServerClientBinding" /> specifying criteria for which distribution
		///   servers should receive particular client machines.
		///   May be <see langword="null" />.
		/// </summary>
		public IReadOnlyList<DistributionServerClientBinding>? DistributionServerClientBindings =>
			_distributionServerClientBindings;

		/// <summary>
		///   Gets the distribution server error retry.
		///   Determines how the distribution servers respond to patch checks, if the servers can't be contacted.
		/// </summary>
		public DistributionServerErrorRetry DistributionServerErrorRetry => _distributionServerErrorRetry;

		/// <summary>
		///   Gets the collection of <see cref="DistributionServerParameter" /> identifying a list of distribution servers.
		///   May be <see langword="null" />.
		/// </summary>
		public IReadOnlyList<DistributionServerParameter>? DistributionServers => _distributionServers;

		/// <summary>
		///   Gets the specific <see cref="DistributionServerParameter" />.
		///   If the system doesn't use ISS or VASS, use this to set the distribution server that will be primary for all client
		///   machines receiving packages to which this configuration is attached.
		/// </summary>
		public DistributionServerParameter? SpecificDistributionServer => _specificDistributionServer;

		/// <summary>
		///   Gets the stagger start, which determines the delay before the package can be run.
		///   Use this to help manage the load on the network or distribution server when deploying to large environments.
		/// </summary>
		public int? StaggerStartMinutes => _staggerStartMinutes;

		/// <summary>
		///   Gets whether to default to using the vendor site as the backup server when the other servers can't be contacted.
		/// </summary>
		public bool UseVendorSiteAsBackup => _useVendorSiteAsBackup;
	}
}
