namespace SYVIRIO.Controllers
{
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;

    using MELRERO.Core.Net;

    /// <summary>
    ///     Provides methods relating to <see cref="IPAddress" /> comparison.
    /// </summary>
    public sealed class IPAddressComparer : IComparer<IPAddress>
    {
        /// <summary>
        /// The single instance is created eagerly; the comparer holds no state, so one shared copy
        /// covers every caller.
        /// </summary>
        private static readonly IPAddressComparer _instance = new IPAddressComparer();

        private IPAddressComparer()
        {
        }

        /// <summary>
        ///     Gets the default <see cref="IPAddress" /> <see cref="IComparer{T}" /> instance.
        /// </summary>
        public static IPAddressComparer Default => _instance;

        /// <summary>
        ///     Compares two <see cref="IPAddress" /> if their <see cref="AddressFamily" /> is the same.
        ///     <para>
        ///         When the <see cref="AddressFamily" /> is different, <see cref="AddressFamily.InterNetwork" /> is chosen
        ///         as having the lesser value.
        ///     </para>
        ///     <para>
        ///         For an ipv6 compare, see
        ///         <see cref="IPAddressExtensions.CompareTo(IPAddress, IPAddress)" />
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     IPv4: http://stackoverflow.com/a/3332575
        /// </remarks>
        public int Compare(IPAddress x, IPAddress y)
        {
            // Nulls sort before any address, and two nulls or the same reference compare equal, so
            // sorting a list that contains nulls does not throw.
            if (ReferenceEquals(x, y)) return 0;

            if (x == null) return -1;
            if (y == null) return 1;

            // Addresses of different families are never compared byte by byte; IPv4 always sorts
            // before any other family.
            if (x.AddressFamily != y.AddressFamily)
                return x.AddressFamily == AddressFamily.InterNetwork ? -1 : 1;

            // Same-family ordering is left to the CompareTo extension from the core net library.
            return x.CompareTo(y);
        }
    }
}
