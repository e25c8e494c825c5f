namespace MELRERO.Core.Security.Cryptography
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Globalization;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using MELRERO.Core.Net;
	using MELRERO.Core.Properties;
	using MELRERO.Core.Win32;

	/// <summary>
	/// Represents a subject alternative name extension.
	/// </summary>
	public sealed class X509SubjectAlternativeNameExtension : X509Extension
	{
		/// <summary>
		/// Both encoding types are passed to the CryptoAPI encode and decode calls, which accept
		/// the combined ASN.1 encoding flags.
		/// </summary>
		private const uint X509_ASN_ENCODING = 0x00000001;
		private const uint PKCS_7_ASN_ENCODING = 0x00010000;
		private const uint CRYPT_DECODE_ALLOC_FLAG = 0x00008000;
		private const uint CRYPT_DECODE_ENABLE_PUNYCODE_FLAG = 0x02000000;
		private const uint CRYPT_ENCODE_ALLOC_FLAG = 0x00008000;
		private const uint CRYPT_ENCODE_ENABLE_PUNYCODE_FLAG = 0x00020000;
		private const uint CERT_ALT_NAME_DNS_NAME = 3;
		private const uint CERT_ALT_NAME_IP_ADDRESS = 8;

		/// <summary>
		/// Set only after a full decode, so the lists fill lazily on first access to DnsNames or
		/// IPAddresses.
		/// </summary>
		private bool _decoded;
		private readonly List<string> _altNames = new List<string>();
		private readonly List<IPAddress> _ipAddresses = new List<IPAddress>();

		/// <summary>
		/// Initializes a new instance of the <see cref="X509SubjectAlternativeNameExtension"/> class.
		/// </summary>
		public X509SubjectAlternativeNameExtension(IEnumerable<string> names, IEnumerable<IPAddress> ipAddresses, bool critical)
			: base(new Oid(NativeMethods.CryptoConstants.OID_SUBJECT_ALT_NAME2), EncodeExtension(names, ipAddresses), critical)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="X509SubjectAlternativeNameExtension"/> class.
		/// </summary>
		public X509SubjectAlternativeNameExtension(IEnumerable<string> names, bool critical)
			: this(names, Array.Empty<IPAddress>(), critical)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="X509SubjectAlternativeNameExtension"/> class from an encoded data.
		/// </summary>
		public X509SubjectAlternativeNameExtension(AsnEncodedData encodedExtension, bool critical)
			: base(new Oid(NativeMethods.CryptoConstants.OID_SUBJECT_ALT_NAME2), encodedExtension?.RawData, critical)
		{
		}

		/// <summary>
		/// Gets the subject alternative DNS names.
		/// </summary>
		public IReadOnlyList<string> DnsNames
		{
			get
			{
				// Decoding appends to the lists, so this flag is what keeps a second read from
				// adding the entries twice.
				if (!_decoded)
				{
					this.DecodeExtension();
				}

				return _altNames;
			}
		}

		/// <summary>
		/// Gets the subject alternative IP addresses.
		/// </summary>
		public IReadOnlyList<IPAddress> IPAddresses
		{
			get
			{
				if (!_decoded)
				{
					this.DecodeExtension();
				}

				return _ipAddresses;
			}
		}

		/// <summary>
		/// Copies the specified encoded data.
		/// </summary>
		/// <param name="asnEncodedData">The ASN encoded data to copy.</param>
		public override void CopyFrom(AsnEncodedData asnEncodedData)
		{
			base.CopyFrom(asnEncodedData);

			// Mark the extension as not decoded, so it can re-decode the raw data if needed.
			_decoded = false;
		}

		private void DecodeExtension()
		{
			// CRYPT_DECODE_ALLOC_FLAG makes the API allocate the output and report its size here,
			// so no size-query call is needed first.
			uint cbDecoded = 0;

			bool success = NativeMethods.CryptoApi.CryptDecodeObjectEx(
				X509_ASN_ENCODING | PKCS_7_ASN_ENCODING,
				NativeMethods.CryptoConstants.OID_SUBJECT_ALT_NAME2,
				this.RawData,
				(uint)this.RawData.Length,
				CRYPT_DECODE_ALLOC_FLAG | CRYPT_DECODE_ENABLE_PUNYCODE_FLAG,
				IntPtr.Zero,
				out SafeHGlobalBuffer decodedBuffer,
				ref cbDecoded);

			// The buffer is disposed even when the call fails, so an API-allocated block cannot
			// leak through the throw below.
			using (decodedBuffer)
			{
				if (!success)
				{
					// The error is the last error returned.
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}

				// The safe buffer must be given its byte length before it can be read as a
				// structure.
				decodedBuffer.Initialize(cbDecoded);

				NativeMethods.CryptoApi.CERT_ALT_NAME_INFO info = decodedBuffer.ToStructure<NativeMethods.CryptoApi.CERT_ALT_NAME_INFO>();

				// Entries are laid out back to back from rgAltEntry, so entry i sits at i times
				// the entry size past the array start.
				for (int i = 0; i < info.cAltEntry; ++i)
				{
					NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY entry = (NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY)Marshal.PtrToStructure(
						new IntPtr(info.rgAltEntry.ToInt64() + (i * Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY)))),
						typeof(NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY));

					switch (entry.dwAltNameChoice)
					{
						case CERT_ALT_NAME_DNS_NAME:
							_altNames.Add(Marshal.PtrToStringUni(entry.Value.pwszDNSName));
							break;

						case CERT_ALT_NAME_IP_ADDRESS:
							// cbData is 4 for IPv4 and 16 for IPv6, which are the lengths the
							// IPAddress byte constructor accepts.
							byte[] buffer = new byte[(int)entry.Value.IPAddress.cbData];
							Marshal.Copy(entry.Value.IPAddress.pbData, buffer, 0, buffer.Length);

							_ipAddresses.Add(new IPAddress(buffer));
							break;

						default:
							// Other name choices, such as e-mail or URL, are logged and dropped,
							// so they never show up in either list.
							Trace.Out().Warning("Unknown subject alternative name choice '{0}'", entry.dwAltNameChoice);
							break;
					}
				}
			}

			// Mark the extension as decoded.
			_decoded = true;
		}

		/// <summary>
		/// Builds one native block holding the entry array first, followed by the UTF-16 names and
		/// the raw address bytes that the entries point into.
		/// </summary>
		private static byte[] EncodeExtension(IEnumerable<string> dnsNames, IEnumerable<IPAddress> ipAddresses)
		{
			Argument.NotNull(dnsNames, nameof(dnsNames));
			Argument.NotNull(ipAddresses, nameof(ipAddresses));

			string[] altDnsNames = dnsNames.ToArray();
			IPAddress[] altIpAddresses = ipAddresses.ToArray();

			// An extension with no names at all is refused, so at least one entry is always
			// encoded.
			if (altDnsNames.Length == 0 && altIpAddresses.Length == 0)
			{
				throw new ArgumentException(string.Format(
					CultureInfo.CurrentCulture,
					Resources.BothArgumentMustNotBeEmpty_2,
					nameof(dnsNames),
					nameof(ipAddresses)));
			}

			int totalCount = altDnsNames.Length + altIpAddresses.Length;
			// For example, 2 names and 1 address make 3 entries, so the entry array takes 3 times
			// the entry size.
			int altNamesSize = Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY)) * totalCount;

			byte[][] ipAddressBytes = altIpAddresses.Select(ipAddress => ipAddress.GetAddressBytes()).ToArray();

			// We must include the size of the IP addresses for the whole buffer.
			int ipAddresBytesSize = ipAddressBytes.Sum(addressBytes => addressBytes.Length);

			// We must include the length of each DNS names plus the byte-length of the terminating character.
			int offsetBufferSize = altDnsNames.Sum(name => (name.Length + 1) * 2) + ipAddresBytesSize;

			using (
				var offsetBuffer = SafeHGlobalHandle.Allocate(altNamesSize + offsetBufferSize))
			{
				IntPtr pAltNames = offsetBuffer.DangerousGetHandle();
				// pAlignment walks the data area after the entry array, while pAltNames walks the
				// entries themselves.
				var pAlignment = new IntPtr(pAltNames.ToInt64() + altNamesSize);

				foreach (string name in altDnsNames)
				{
					// Alignment for the DNS name and entry
					var entry = new NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY();
					entry.dwAltNameChoice = CERT_ALT_NAME_DNS_NAME;
					entry.Value.pwszDNSName = pAlignment;

					Marshal.StructureToPtr(entry, pAltNames, false);
					pAltNames = new IntPtr(pAltNames.ToInt64() + Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY)));

					byte[] dnsBytes = Encoding.Unicode.GetBytes(name);
					Marshal.Copy(dnsBytes, 0, pAlignment, dnsBytes.Length);

					// Set the terminating zero.
					Marshal.WriteInt16(pAlignment, dnsBytes.Length, 0);

					// Each name takes its UTF-16 bytes plus a 2-byte terminator; "host" uses 8 + 2
					// = 10 bytes, which matches the (Length + 1) * 2 sizing.
					pAlignment = new IntPtr(pAlignment.ToInt64() + dnsBytes.Length + 2);
				}

				foreach (byte[] ipAddressBuffer in ipAddressBytes)
				{
					// Alignment for the IP address and entry data
					var entry = new NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY();
					entry.dwAltNameChoice = CERT_ALT_NAME_IP_ADDRESS;
					entry.Value.IPAddress.cbData = (uint)ipAddressBuffer.Length;
					entry.Value.IPAddress.pbData = pAlignment;

					Marshal.StructureToPtr(entry, pAltNames, false);
					pAltNames = new IntPtr(pAltNames.ToInt64() + Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_ALT_NAME_ENTRY)));

					Marshal.Copy(ipAddressBuffer, 0, pAlignment, ipAddressBuffer.Length);
					pAlignment = new IntPtr(pAlignment.ToInt64() + ipAddressBuffer.Length);
				}

				var cryptAltName = new NativeMethods.CryptoApi.CERT_ALT_NAME_INFO();

				// Set pointer of alternative names data with the offset buffer allocated.
				cryptAltName.cAltEntry = (uint)totalCount;
				// The entries point into offsetBuffer, so the encode call has to complete inside
				// this using block.
				cryptAltName.rgAltEntry = offsetBuffer.DangerousGetHandle();

				// Encode the binary buffer with alternative names.
				uint cbEncoded = 0;

				unsafe
				{
					bool success = NativeMethods.CryptoApi.CryptEncodeObjectEx(
						X509_ASN_ENCODING | PKCS_7_ASN_ENCODING,
						NativeMethods.CryptoConstants.OID_SUBJECT_ALT_NAME2,
						new IntPtr(&cryptAltName),
						CRYPT_ENCODE_ALLOC_FLAG | CRYPT_ENCODE_ENABLE_PUNYCODE_FLAG,
						IntPtr.Zero,
						out SafeHGlobalBuffer encodedBuffer,
						ref cbEncoded);

					using (encodedBuffer)
					{
						// If there is no data to return, we have an error and trow.
						if (!success)
						{
							// The error is the last error returned.
							throw new Win32Exception(Marshal.GetLastWin32Error());
						}

						encodedBuffer.Initialize(cbEncoded);
						// The result is copied to a managed array because the native buffer is
						// freed when the using block ends.
						return encodedBuffer.ToArray<byte>((int)cbEncoded);
					}
				}
			}
		}
	}
}
