namespace MELRERO.Core.Net
{
	using System;
	using System.Globalization;
	using System.Net;
	using System.Net.Sockets;
	using MELRERO.Core.Net.Configuration;
	using MELRERO.Core.Properties;

	/// <summary>
	/// Provides extension methods for the <see cref="IPAddress"/> class.
	/// </summary>
	public static class IPAddressExtensions
	{
		/// <summary>
		/// Read once, when the type is first used, so later configuration changes do not affect the
		/// ordering.
		/// </summary>
		private static readonly IPAddressHandling _ipAddressHandling = STNetSection.GetSection().IPAddressHandling;

		private const int Highest = 2;
		private const int Lowest = 0;
		private const int Medium = 1;

		/// <summary>
		/// Compares two <see cref="IPAddress"/> instances.
		/// </summary>
		public static int CompareTo(this IPAddress address, IPAddress other)
		{
			Argument.NotNull(address, nameof(address));

			if (other == null)
			{
				return 1;
			}

			// Optimize testing for an equal address.
			if (address == other)
			{
				return 0;
			}

			// Every IPv4 address sorts before every IPv6 address.
			if (address.AddressFamily != other.AddressFamily)
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
				{
					// Make IPv4 addresses "smallest".
					return -1;
				}

				// Make IPv6 addresses "biggest".
				return 1;
			}

			byte[] lhs = address.GetAddressBytes();
			byte[] rhs = other.GetAddressBytes();

			// Addresses of one family have equal lengths, so this is a big-endian byte comparison;
			// the ScopeId is ignored.
			return NativeMethods.memcmp(lhs, rhs, new IntPtr(Math.Min(lhs.Length, rhs.Length)));
		}

		/// <summary>
		/// Increments the IP address by one.
		/// </summary>
		/// <param name="address">The IP address to increment.</param>
		/// <returns>An incremented <see cref="IPAddress"/> instance.</returns>
		/// <exception cref="ArgumentException">The specified <paramref name="address"/> overflowed.</exception>
		public static IPAddress Increment(this IPAddress address)
		{
			Argument.NotNull(address, nameof(address));

			if (address.AddressFamily == AddressFamily.InterNetworkV6)
			{
				throw new ArgumentException(Resources.IPv6NoIncrement, nameof(address));
			}

			byte[] bytes = address.GetAddressBytes();

			for (int i = bytes.Length - 1; i >= 0; --i)
			{
				if (i == 0 && bytes[i] == 0xFF)
				{
					throw new ArgumentException(string.Format(
						CultureInfo.CurrentCulture,
						Resources.IPAddressOverflow_1,
						address));
				}

				if (bytes[i] < 255)
				{
					++bytes[i];

					if (i < bytes.Length - 1)
					{
						for (int n = i + 1; n < bytes.Length; ++n)
						{
							bytes[n] = 0;
						}
					}

					break;
				}
			}

			return new IPAddress(bytes);
		}

		internal static void OrderByDefault(this IPAddress[] source)
		{
			source.OrderByMode(_ipAddressHandling);
		}

		private static int GetIPAddressPriority(IPAddress address, IPAddressHandling priorityMode)
		{
			// Assign lowest value to link-local IP addresses,  medium to regular IPv6
			// addresses and highest to IPv4 addresses if they should be preferred.

			if (address.AddressFamily == AddressFamily.InterNetwork)
			{
				if (priorityMode == IPAddressHandling.PreferIPv4)
				{
					return Highest;
				}

				return Medium;
			}

			if (!address.IsIPv6LinkLocal)
			{
				return Medium;
			}

			return Lowest;
		}

		private static void OrderByMode(this IPAddress[] source, IPAddressHandling sortMode)
		{
			Argument.NotNull(source, nameof(source));

			// With None the resolver order is kept unchanged.
			if (source.Length <= 1 || sortMode == IPAddressHandling.None)
			{
				return;
			}

			// This is a stable insertion-style pass: a higher-priority item is moved forward and
			// the items between shift right, so equal priorities keep their order.
			for (int i = 0; i < source.Length - 1; ++i)
			{
				int priority = GetIPAddressPriority(source[i], sortMode);

				// Optimize if highest value on the current item.
				if (priority != Highest)
				{
					for (int i2 = i + 1; i2 < source.Length; ++i2)
					{
						int priority2 = GetIPAddressPriority(source[i2], sortMode);

						if (priority < priority2)
						{
							// The later item has higher priority, move it to the current position.
							IPAddress obj = source[i2];
							// This shifts source[i..i2-1] right by one, and then the moved item
							// fills slot i.
							Array.Copy(source, i, source, i + 1, i2 - i);
							source[i] = obj;

							// Optimize if highest value.
							if (priority2 == Highest)
							{
								break;
							}

							// The comparison continues against the new occupant of slot i, so only
							// items ranked higher still can replace it.
							priority = priority2;
						}
					}
				}
			}
		}
	}
}
