/*
 * Defines the three kinds of entitlement as an enum.
 */
namespace SYVIRIO.Activation
{
    /// <summary>
    /// EntitlementType
    /// </summary>
    enum EntitlementType
    {
        /// <summary>
        /// First member, so value zero and the default.
        /// </summary>
        Patch,

        Remote,

        Federal
    }
}
