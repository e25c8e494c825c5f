/*
 * Reads a version string out of a disk image. ExtractPlist uses the trailer in the file's last 512
 * bytes to find an embedded XML property list and returns its raw bytes. ExtractVersion scans that
 * XML for a "CTRO" text node, takes the data element after the next key element, base64-decodes it
 * and reads it as a JSON string dictionary. GetVersion then parses that dictionary's "Version"
 * entry, and most failures along the way surface as InvalidOperationException.
 */
using MELRERO.Core.IO;
using MELRERO.Engines.Catalog.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml;

namespace MELRERO.Engines.Catalog.Dmg
{
	public static class DmgVersionReader
	{
		/// <summary>
		/// Provided a .dmg path, will return the version number embedded inside.
		/// </summary>
		/// <param name="dmgPath">Full file path to the dmg file.</param>
		/// <returns>Version number extracted from the file.</returns>
		public static Version GetVersion(string dmgPath)
		{
			var versionString = ExtractVersion(dmgPath);
			return Version.Parse(versionString);
		}

		private static byte[] ExtractPlist(string dmgPath)
		{
			using var stream = File.OpenRead(dmgPath);
			// The trailer is the last 512 bytes, so a file shorter than that fails at this seek.
			stream.Seek(-512, SeekOrigin.End);
			byte[] signatureBytes = new byte[sizeof(uint)];
			// A short read means the file ends early, which is treated as an invalid image.
			if (stream.GreedyRead(signatureBytes, 0, signatureBytes.Length) != signatureBytes.Length)
			{
				throw new InvalidOperationException(Resources.InvalidDmg);
			}
			Array.Reverse(signatureBytes); //Stored big endian. Reverse for the little endian BitConverter.
			var signature = BitConverter.ToInt32(signatureBytes, 0);
			if (0x6B6F6C79 /*"koly"*/ != signature)
			{
				throw new InvalidOperationException(Resources.InvalidDmgSignature);
			}
			// After the 4-byte signature the position is 4 bytes into the trailer, and skipping
			// 212 more lands at byte 216, where the 8-byte offset and then the 8-byte length
			// follow back to back.
			stream.Seek(212, SeekOrigin.Current); //Skip to the XML plist offset in the koly trailer
			var itemSize = sizeof(ulong);
			byte[] offsetBytes = new byte[itemSize];
			byte[] lengthBytes = new byte[itemSize];
			if (stream.GreedyRead(offsetBytes, 0, offsetBytes.Length) != offsetBytes.Length)
			{
				throw new InvalidOperationException(Resources.InvalidDmg);
			}
			Array.Reverse(offsetBytes); //Stored big endian. Reverse for the little endian BitConverter.
			var offset = BitConverter.ToInt64(offsetBytes, 0);
			if (stream.GreedyRead(lengthBytes, 0, lengthBytes.Length) != lengthBytes.Length)
			{
				throw new InvalidOperationException(Resources.InvalidDmg);
			}
			Array.Reverse(lengthBytes); //Stored big endian. Reverse for the little endian BitConverter.
			var plistLength = BitConverter.ToInt64(lengthBytes, 0);
			// The length is compared with Length minus offset rather than adding the two, which
			// cannot overflow; for example, a 1000-byte file with offset 900 and length 200 is
			// rejected since 200 exceeds 100. The int.MaxValue cap is there because the length
			// becomes an array size.
			if (offset < 0 || plistLength < 0 || offset > stream.Length || plistLength > stream.Length - offset || plistLength > int.MaxValue)
			{
				throw new InvalidOperationException(Resources.InvalidDmg);
			}
			var length = (int)plistLength;
			byte[] plist = new byte[length];
			stream.Seek(offset, SeekOrigin.Begin);
			if (stream.GreedyRead(plist, 0, length) != length)
			{
				throw new InvalidOperationException(Resources.InvalidDmg);
			}
			return plist;
		}

		private static string ExtractVersion(string dmgPath)
		{
			// The default setting throws on a DOCTYPE, so Ignore lets such a document be read
			// while skipping its DTD.
			var settings = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Ignore
			};
			var plist = ExtractPlist(dmgPath);
			using var ms = new MemoryStream(plist, false);
			using XmlReader xr = XmlReader.Create(ms, settings);
			xr.Read(); //move to root element that should be plist
			// IsStartElement moves past the declaration and DOCTYPE to the first content node, so
			// this fails only when no element comes first.
			if (!xr.IsStartElement())
			{
				throw new InvalidOperationException(Resources.InvalidPropertiesFile);
			}
			while (xr.Read())
			{
				// ReadContentAsString consumes the text node, so the match can be any text in the
				// document, not only a key.
				if ((XmlNodeType.Text == xr.NodeType) && ("CTRO" == xr.ReadContentAsString()))
				{
					while (xr.Read())
					{
						// The first key element after the match is used, wherever it sits.
						if ((XmlNodeType.Element == xr.NodeType) && ("key" == xr.LocalName))
						{
							if (!xr.ReadToNextSibling("data"))
							{
								throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.MissingElement_1, "data"));
							}
							xr.Read();
							// Read moves into the data element's text, which holds the base64
							// payload.
							var jsonBytes = Convert.FromBase64String(xr.ReadContentAsString());

							Dictionary<string, string>? info;
							try
							{
								// Every JSON value must be a string, so {"Version":"1.2.3"} yields
								// "1.2.3" and later Version 1.2.3, while a numeric value throws
								// JsonException here.
								info = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonBytes);
							}
							catch (JsonException e)
							{
								throw new InvalidOperationException(Resources.UnableToReadJson, e);
							}
							catch (ArgumentException e)
							{
								throw new InvalidOperationException(Resources.UnableToReadJson, e);
							}
							catch (NotSupportedException e)
							{
								throw new InvalidOperationException(Resources.UnableToReadJson, e);
							}
							// The lookup is case-sensitive because the dictionary uses the default
							// comparer.
							if (!info!.TryGetValue("Version", out var version))
							{
								throw new InvalidOperationException(Resources.PropertiesFileMissingVersion);
							}
							return version;
						}
					}
				}
			}
			// Also reached when "CTRO" is found but no key element follows it.
			throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.MissingElement_1, "CTRO"));
		}
	}
}
