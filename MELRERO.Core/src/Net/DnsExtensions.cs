namespace MELRERO.Core.Net
{
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading.Tasks;

	/// <summary>
	/// Provides enhanced methods for handling IP addresses.
	/// </summary>
	public static class DnsExtensions
	{
		/// <summary>
		/// Returns an <see cref="IPAddress"/> that contains the Internet Protocol (IP) address for the specified host.
		/// </summary>
		/// <param name="hostNameOrAddress">The host name or IP address.</param>
		public static IPAddress[] GetHostAddresses(string hostNameOrAddress)
		{
			// Each wrapper reorders the returned array in place according to the configured IP
			// address handling.
			IPAddress[] items = Dns.GetHostAddresses(hostNameOrAddress);
			items.OrderByDefault();

			return items;
		}

		public static async Task<IPAddress[]> GetHostAddressesAsync(string hostNameOrAddress)
		{
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
			IPAddress[] items = await Dns.GetHostAddressesAsync(hostNameOrAddress).ConfigureAwait(false);
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.

			items.OrderByDefault();
			return items;
		}

		/// <summary>
		/// Resolves an IP address to an <see cref="IPHostEntry"/> instance.
		/// </summary>
		/// <param name="address">The IP address.</param>
		public static IPHostEntry GetHostEntry(IPAddress address)
		{
			IPHostEntry entry = Dns.GetHostEntry(address);
			// AddressList is sorted in place, so the returned entry already carries the preferred
			// order.
			entry.AddressList.OrderByDefault();

			return entry;
		}

		/// <summary>
		/// Resolves a host name or IP address to an <see cref="IPHostEntry"/> instance.
		/// </summary>
		/// <param name="hostNameOrAddress">The IP address or host name.</param>
		public static IPHostEntry GetHostEntry(string hostNameOrAddress)
		{
			IPHostEntry entry = Dns.GetHostEntry(hostNameOrAddress);
			entry.AddressList.OrderByDefault();

			return entry;
		}

		public static async Task<IPHostEntry> GetHostEntryAsync(IPAddress address)
		{
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
			IPHostEntry entry = await Dns.GetHostEntryAsync(address).ConfigureAwait(false);
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.

			entry.AddressList.OrderByDefault();
			return entry;
		}

		public static async Task<IPHostEntry> GetHostEntryAsync(string hostNameOrAddress)
		{
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
			IPHostEntry entry = await Dns.GetHostEntryAsync(hostNameOrAddress).ConfigureAwait(false);
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.

			entry.AddressList.OrderByDefault();
			return entry;
		}

		/// <summary>
		/// Checks if the specified IP address is a loopback or local address.
		/// </summary>
		public static bool IsLocalMachine(this IPAddress ipAddress)
		{
			Argument.NotNull(ipAddress, nameof(ipAddress));

			if (IPAddress.IsLoopback(ipAddress))
			{
				// It's a loopback address.
				return true;
			}

			// Retrieve the local host addresses from the DNS, and check if the IP address is in this list.
			return Dns.GetHostAddresses(string.Empty).Any(address =>
			{
				if (ipAddress.AddressFamily != address.AddressFamily)
				{
					// Different address families, no hit.
					return false;
				}

				if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
				{
					// The IPv6 address contains the Scope ID, which is the adapter or zone index.
					if (ipAddress.IsIPv6LinkLocal || ipAddress.IsIPv6SiteLocal)
					{
						// Link-local and site-local addresses are assigned to a specific NIC,
						// which means that there exists several adresses in the list with same
						// IP number, but different scope IDs.
						// Copy the ScopeId so only the address will be used in the comparison.
						address.ScopeId = ipAddress.ScopeId;
					}
				}

				return ipAddress.Equals(address);
			});
		}

		/// <summary>
		/// Checks if the specified machine name or IP address is a local machine.
		/// </summary>
		public static bool IsLocalMachine(this string machineNameOrIPAddress)
		{
			// Names are compared case-insensitively against the DNS host name, the fully qualified
			// name and the NetBIOS name before any parse is tried.
			Argument.NotNullOrEmpty(machineNameOrIPAddress, nameof(machineNameOrIPAddress));

			// First, check against well-known static names.
			if (string.Equals(
					machineNameOrIPAddress,
					EnvironmentExtensions.GetComputerName(ComputerNameFormat.DnsHostName),
					System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			if (string.Equals(
					machineNameOrIPAddress,
					EnvironmentExtensions.GetComputerName(ComputerNameFormat.DnsFullyQualified),
					System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			if (string.Equals(
					machineNameOrIPAddress,
					EnvironmentExtensions.GetComputerName(ComputerNameFormat.NetBios),
					System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			if (string.Equals(
					machineNameOrIPAddress,
					"localhost",
					System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			// Second, try to convert the input to an IP address and check if it is local.
			if (IPAddress.TryParse(machineNameOrIPAddress, out IPAddress parsedIPAddress))
			{
				return IsLocalMachine(parsedIPAddress);
			}

			return false;
		}
	}
}
