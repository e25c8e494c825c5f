/*
 * Status response carrying a list of entitlements: one constructor stores the list with an empty
 * message, the other stores a message and leaves the list null.
 */
using ILS.Common.DataModels;
using System.Collections.Generic;

namespace MILATEC.Client.Api.DataModels
{
    public class EntitlementArrayResponse : AbstractResponse
    {
        private readonly List<Entitlement> _entitlements;

        public EntitlementArrayResponse(LEAStatusCode statusCode, List<Entitlement> entitlements) : base(statusCode, "")
        {
            // The caller's list is stored by reference, not copied.
            _entitlements = entitlements;
        }

        public EntitlementArrayResponse(LEAStatusCode statusCode, string message) : base(statusCode, message)
        {
            _entitlements = null;
        }

        public List<Entitlement> Entitlements => _entitlements;
    }
}
