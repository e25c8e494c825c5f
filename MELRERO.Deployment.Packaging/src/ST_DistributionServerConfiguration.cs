/*
 * Builds the native configuration of the distribution servers that target machines download
 * patches from. The server list and the client bindings each become a native array, and every
 * string in their elements is handed to the holder. The scalar settings are copied, with null
 * values mapped to fixed defaults.
 */
using System.Linq;
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// The distribution servers that target machines download patches from; built from <see cref="DistributionServerConfiguration"/>.
    /// A specific server id of -1 means none.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_DistributionServerConfiguration
    {
        /// <summary>
        /// A null server list is replaced by an empty sequence before conversion. Each server's Uri
        /// must not be null, since ToString is called on it.
        /// </summary>
        internal NativeArray DistributionServers;
        /// <summary>
        /// A null binding list is likewise replaced by an empty sequence. Each binding's IPRange
        /// must not be null, for the same reason.
        /// </summary>
        internal NativeArray ClientBindings;
        /// <summary>
        /// Holds the chosen server's Id, or -1 when SpecificDistributionServer is null, whatever
        /// the server list holds.
        /// </summary>
        internal int SpecificDistributionServerId;
        internal DistributionServerErrorRetry ErrorRetry;
        /// <summary>
        /// Holds 0 when the managed StaggerStartMinutes is null.
        /// </summary>
        internal int StaggerStartMinutes;
        /// <summary>
        /// A two-byte flag: 1 for true, 0 for false.
        /// </summary>
        internal short UseVendorSiteAsBackup;

        internal static ST_DistributionServerConfiguration Create(GCHandleHolder handles, DistributionServerConfiguration configuration)
        {
            return new ST_DistributionServerConfiguration
            {
                DistributionServers = NativeArray.Create(handles, configuration.DistributionServers ?? Enumerable.Empty<DistributionServerParameter>(),
                    (h, server) => new ST_DistributionServer { Id = server.Id, Name = h.Alloc(server.Name), Uri = h.Alloc(server.Uri.ToString()) }),
                ClientBindings = NativeArray.Create(handles, configuration.DistributionServerClientBindings ?? Enumerable.Empty<DistributionServerClientBinding>(),
                    (h, binding) => new ST_DistributionServerClientBinding
                    {
                        IPRange = h.Alloc(binding.IPRange.ToString()),
                        PrimaryServerName = h.Alloc(binding.PrimaryDistributionServerName),
                        BackupServerName = h.Alloc(binding.BackupDistributionServerName)
                    }),
                SpecificDistributionServerId = configuration.SpecificDistributionServer?.Id ?? -1,
                ErrorRetry = configuration.DistributionServerErrorRetry,
                StaggerStartMinutes = configuration.StaggerStartMinutes ?? 0,
                UseVendorSiteAsBackup = configuration.UseVendorSiteAsBackup ? (short)1 : (short)0
            };
        }
    }
}
