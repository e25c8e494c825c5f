using MELRERO.Engines.Catalog.Properties;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MELRERO.Engines.Catalog
{
	internal static class TarVersionReader
	{
		/// <summary>
		/// Walks 512-byte tar headers until one whose name contains extension, then returns the
		/// first "a.b.c" version found in the name before it. A short read or a header whose first
		/// byte is zero (end of archive) throws InvalidDataException.
		/// </summary>
		internal static Version FromFile(string tarPath, string extension)
		{
			byte[] buffer = new byte[512]; //tar headers is 512 bytes; it actually has an even bigger one for exteneded information but we dont care
			int offset = 0;
			string name, rpmPath;
			using (var stream = File.OpenRead(tarPath))
			{
				while (true)
				{
					if (stream.Read(buffer, 0, buffer.Length) != 512 || buffer[0] == 0)
					{
						throw new System.IO.InvalidDataException(Resources.VersionedFileNotFoundInTar);
					}
					name = Encoding.ASCII.GetString(buffer, 0, 100); //first 100 bytes contains name
					var pos = name.IndexOf(extension, StringComparison.OrdinalIgnoreCase);
					if (pos >= 0)
					{
						// Keeps only the text before the extension, so "pkg-1.2.3.rpm" yields
						// "pkg-1.2.3".
						rpmPath = name.Substring(0, pos);
						break;
					}

					int fileSize = 0;
					// The size field is read as octal, last digit first; for example "00000001000"
					// gives 8^3 = 512.
					for (int j = 134, n = 1; j >= 124; j--, n *= 8) //bytes 124 to 134 contain the file size in octal format
					{
						fileSize += (buffer[j] - 48) * n; //convert size to decimal format and calculate total file size, this may not work for big files over 2 Gb
					}
					// Moves past this header and its data, rounded up to whole 512-byte blocks.
					// For example, 512 bytes of data moves 1024 and 600 bytes moves 1536.
					offset += (fileSize / 512 + 1) * 512;
					if (fileSize % 512 != 0)
					{
						offset += 512;
					}
					//seek to information about the next file
					stream.Seek(offset, SeekOrigin.Begin);
				}
			}
			// Version.Parse throws when the name holds no three-part number, since Match then
			// yields an empty value.
			return Version.Parse(_versionParser.Match(rpmPath).Value);
		}

		private static readonly Regex _versionParser = new(@"\d+\.\d+\.\d+", RegexOptions.Compiled);
	}
}
