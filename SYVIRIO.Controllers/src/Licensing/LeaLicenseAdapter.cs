using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;
using MELRERO.Licensing.Lea;

namespace SYVIRIO.Controllers.Licensing
{
    internal static class LeaLicenseAdapter
    {
        /// <summary>
        /// The licence that the licence service's consumed licences give: the patch licence decides whether the
        /// product is registered, its expiry, seats and organization; the federal licence enables IAVA, the remote
        /// licence the remote console. It has no activation key and is no trial.
        /// </summary>
        internal static UniversalLicense ToUniversalLicense(LeaStorageStrategy storage, IReadOnlyList<ConsumedLicense> licenses)
        {
            Argument.NotNull(storage, nameof(storage));
            var (patch, remote, federal) = SccmLeaClient.FindLicenses(licenses);
            bool isUnregistered = patch.StatusFromServer != ServerLicenseStatus.Valid;

            return new UniversalLicense(null, patch.ExpirationDate, GetValidSeatCount(patch), GetValidSeatCount(federal) > 0,
                patch.OrganizationCategory == OrganizationCategory.Internal, isTrial: false, isUnregistered,
                isUserCatalogsEnabled: !isUnregistered, isPartnerCatalogsEnabled: !isUnregistered, GetValidSeatCount(remote) > 0,
                patch.OrganizationId, -1);
        }


        /// <summary>
        /// Seats count only when the server reports the licence as Valid; any other status gives
        /// zero.
        /// </summary>
        internal static int GetValidSeatCount(ConsumedLicense license)
        {
            if (license.StatusFromServer != ServerLicenseStatus.Valid)
            {
                return 0;
            }

            return license.SeatCount;
        }
    }
}
