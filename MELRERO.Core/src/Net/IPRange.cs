namespace MELRERO.Core.Net
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Net;
	using System.Net.Sockets;
	using MELRERO.Core.Properties;

	/// <summary>
	/// Specifies an IP address range.
	/// </summary>
	/// <remarks>This class cannot be inherited.</remarks>
	[Serializable]
	public sealed class IPRange
	{
		/// <summary>
		/// The bounds always share one address family, and the lower bound is never above the upper
		/// one.
		/// </summary>
		private readonly IPAddress _lowerBound;
		private readonly IPAddress _upperBound;

		/// <summary>
		/// Initializes a new instance of the <see cref="IPRange"/> class.
		/// </summary>
		private IPRange(IPAddress lowerBound, IPAddress upperBound)
		{
			_lowerBound = lowerBound;
			_upperBound = upperBound;
		}

		/// <summary>
		/// Gets the lower bound of the IP range.
		/// </summary>
		public IPAddress LowerBound
		{
			get
			{
				return _lowerBound;
			}
		}

		/// <summary>
		/// Gets the upper bound of the IP range.
		/// </summary>
		public IPAddress UpperBound
		{
			get
			{
				return _upperBound;
			}
		}

		/// <summary>
		/// Creates an IP range from the specified prefix and prefix length.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="prefixLength">The prefix length. The minimum allowed value for <paramref name="prefixLength"/> is 0. The maximum allowed value for <paramref name="prefixLength"/> is 32 when <paramref name="prefix"/> is an IPv4 address, and 128 when <paramref name="prefix"/> is an IPv6 address.</param>
		/// <returns>An <see cref="IPRange"/> instance.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="prefixLength"/> is not a valid value for <paramref name="prefix"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="prefixLength"/> does not match <paramref name="prefix"/>.</exception>
		public static IPRange CreateFromPrefix(IPAddress prefix, short prefixLength)
		{
			Argument.NotNull(prefix, nameof(prefix));

			if (!IsValidPrefixLength(prefix, prefixLength))
			{
				// Range limits are 0 to 32 for IPv4 and 0 to 128 for IPv6.
				throw new ArgumentOutOfRangeException(Resources.IPRangeInvalidPrefixLength);
			}

			IPAddress upperBound = CalculateUpperBound(prefix, prefixLength);

			if (upperBound == null)
			{
				// A null result means host bits are set in the prefix, or an IPv6 prefix has a
				// non-zero ScopeId.
				throw new ArgumentException(Resources.IPRangePrefixMismatch);
			}

			return new IPRange(prefix, upperBound);
		}

		/// <summary>
		/// Creates a new IP range from the specified lower bound and upper bound.
		/// </summary>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		/// <returns>An <see cref="IPRange"/> instance.</returns>
		/// <exception cref="ArgumentException">The <paramref name="lowerBound"/> and <paramref name="upperBound"/> do not define a valid range.</exception>
		public static IPRange CreateRange(IPAddress lowerBound, IPAddress upperBound)
		{
			Argument.NotNull(lowerBound, nameof(lowerBound));
			Argument.NotNull(upperBound, nameof(upperBound));

			if (!IsValidRange(lowerBound, upperBound))
			{
				throw new ArgumentException(Resources.IPRangeInvalidBounds);
			}

			return new IPRange(lowerBound, upperBound);
		}

		/// <summary>
		/// Creates a new single IP range from the specified <see cref="IPAddress"/>.
		/// </summary>
		/// <param name="ipAddress">The IP address.</param>
		/// <returns>An <see cref="IPRange"/> instance.</returns>
		public static IPRange CreateSingle(IPAddress ipAddress)
		{
			Argument.NotNull(ipAddress, nameof(ipAddress));

			if (!IsValidRange(ipAddress, ipAddress))
			{
				throw new ArgumentException(Resources.IPRangeInvalidBounds);
			}

			return new IPRange(ipAddress, ipAddress);
		}

		/// <summary>
		/// Parses a string and creates a new <see cref="IPRange"/> instance for the IPv4 or IPv6 address range.
		/// </summary>
		/// <param name="input">A string that specifies an IP range either with lower and upper bound (192.168.100.1-192.168.100.255), or with prefix and prefix length (fec0::/64)</param>
		/// <returns>An <see cref="IPRange"/> instance.</returns>
		/// <exception cref="FormatException"><paramref name="input"/> is not a valid IP network range.</exception>
		public static IPRange Parse(string input)
		{
			Argument.NotNullOrEmpty(input, nameof(input));

			// Parse splits on '-' first, so input holding both '-' and '/' is read as a bound pair
			// and then fails on the address parse.
			string[] parts = input.Split('-');

			if (parts.Length > 2)
			{
				throw new FormatException(Resources.IPRangeInvalidFormat);
			}
			else if (parts.Length == 2)
			{
				// Assume <LowerBound>-<UpperBound> format.
				return CreateRange(
					IPAddress.Parse(parts[0]),
					IPAddress.Parse(parts[1]));
			}
			else
			{
				// Assume <Prefix>/<PrefixLength> format.
				parts = input.Split('/');

				if (parts.Length != 2)
				{
					throw new FormatException(Resources.IPRangeInvalidFormat);
				}

				// Unlike TryParse, which uses NumberStyles.None, this accepts signs and
				// whitespace; a negative value is then rejected as out of range.
				return CreateFromPrefix(IPAddress.Parse(parts[0]), short.Parse(parts[1], CultureInfo.CurrentCulture));
			}
		}

		/// <summary>
		/// Converts the specified string representation of a IPv4 or IPv6 address range to its <see cref="IPRange"/> equivalent and returns a value that indicates whether the conversion succeeded.
		/// </summary>
		/// <param name="input">A string that specifies an IP range either with lower and upper bound (192.168.100.1-192.168.100.255), or with prefix and prefix length (fec0::/64).</param>
		/// <param name="range">When this method returns, contains an <see cref="IPRange"/> instance equivalent to the IP range specified in the <paramref name="input"></paramref>. This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
		/// <returns><see langword="true"></see> if input was converted successfully; otherwise, <see langword="false"/>.</returns>
		public static bool TryParse(string input, out IPRange range)
		{
			range = null;

			if (string.IsNullOrEmpty(input))
			{
				return false;
			}

			string[] parts = input.Split('-');

			if (parts.Length > 2)
			{
				return false;
			}
			else if (parts.Length == 2)
			{
				// Assume <LowerBound>-<UpperBound> format.
				if (IPAddress.TryParse(parts[0], out IPAddress lowerBound) &&
					IPAddress.TryParse(parts[1], out IPAddress upperBound) &&
					IsValidRange(lowerBound, upperBound))
				{
					range = new IPRange(lowerBound, upperBound);
					return true;
				}

				return false;
			}
			else
			{
				// Assume <Prefix>/<PrefixLength> format.
				parts = input.Split('/');

				if (parts.Length != 2)
				{
					return false;
				}

				if (IPAddress.TryParse(parts[0], out IPAddress prefix))
				{
					if (short.TryParse(
							parts[1],
							NumberStyles.None,
							CultureInfo.CurrentCulture,
							out short prefixLength)
						&& IsValidPrefixLength(prefix, prefixLength))
					{
						IPAddress upperBound = CalculateUpperBound(prefix, prefixLength);

						if (upperBound != null)
						{
							range = new IPRange(prefix, upperBound);
							return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns a value that determines whether the specified IPv4 or IPv6 falls within the value of this IP range.
		/// </summary>
		/// <param name="candidate">The IPv4 or IPv6 address to check.</param>
		/// <returns><see langword="true"/> if the <paramref name="candidate"/> falls between the range; otherwise, <see langword="false"/>.</returns>
		public bool Contains(IPAddress candidate)
		{
			Argument.NotNull(candidate, nameof(candidate));

			// A candidate of the other family is never contained, even though CompareTo would
			// order it.
			if (_lowerBound.AddressFamily != candidate.AddressFamily)
			{
				return false;
			}

			// Both bounds are inclusive.
			return _lowerBound.CompareTo(candidate) <= 0 && _upperBound.CompareTo(candidate) >= 0;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}-{1}", _lowerBound, _upperBound);
		}

		private static IPAddress CalculateUpperBound(IPAddress prefixAddress, short prefixLength)
		{
			// If the ScopeId is anything but zero, no upper bound
			// is calculated for the provided IPv6 address.

			if (prefixAddress.AddressFamily == AddressFamily.InterNetworkV6 && prefixAddress.ScopeId != 0)
			{
				return null;
			}

			byte[] prefixBytes = prefixAddress.GetAddressBytes();
			byte[] upperBoundBytes = (byte[])prefixBytes.Clone();
			// For /20, bytes 0 and 1 are kept whole, and byte 2 keeps its top 4 bits.
			int lowestByteToOverflow = prefixLength / 8;
			int numberOfRemainingBitsToOverflow = prefixLength % 8;

			if (numberOfRemainingBitsToOverflow > 0)
			{
				// With 4 remaining prefix bits the mask is (1 << 4) - 1 = 0x0F, the host bits of
				// that byte.
				byte bitsMask = (byte)((1 << (8 - numberOfRemainingBitsToOverflow)) - 1);

				if ((prefixBytes[lowestByteToOverflow] & bitsMask) != 0)
				{
					// The remaining bits of the prefix should all be zero.
					return null;
				}

				// Set the bits to the right of the remaining bits of the prefix to 1.
				upperBoundBytes[lowestByteToOverflow] |= bitsMask;
				lowestByteToOverflow++;
			}

			for (int i = lowestByteToOverflow; i < prefixBytes.Length; ++i)
			{
				if (prefixBytes[i] != 0)
				{
					// All the bytes should be zero.
					return null;
				}

				upperBoundBytes[i] = 255;
			}

			return new IPAddress(upperBoundBytes);
		}

		private static bool IsValidPrefixLength(IPAddress prefixAddress, short prefixLength)
		{
			if (prefixLength < 0)
			{
				return false;
			}
			else if (prefixAddress.AddressFamily == AddressFamily.InterNetwork)
			{
				return prefixLength <= 32;
			}
			else if (prefixAddress.AddressFamily == AddressFamily.InterNetworkV6)
			{
				return prefixLength <= 128;
			}

			// Families other than IPv4 and IPv6 are rejected.
			return false;
		}

		private static bool IsValidRange(IPAddress lower, IPAddress upper)
		{
			return
				lower.AddressFamily == upper.AddressFamily &&
				lower.CompareTo(upper) <= 0 &&
				(lower.AddressFamily != AddressFamily.InterNetworkV6 ||
					lower.ScopeId == 0);
		}
	}
}
