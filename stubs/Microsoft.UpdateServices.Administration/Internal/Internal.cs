// Stand-in for the update server's internal helpers that publishing calls: object creation, the server's file
// system (cabinets are zip archives here; signing records the file's digest with the server instead of an
// Authenticode signature), schema validation and the transform from a package to the server's update XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Microsoft.UpdateServices.Administration;

namespace Microsoft.UpdateServices.Internal
{
    /// <summary>Called for each file put into or taken from a cabinet; false stops the work.</summary>
    public delegate bool CabinetProgressCallback(string fileName, uint bytes);

    public static class ClassFactory
    {
        public static object CreateInstance(Type type, params object[] args)
        {
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        internal static Guid NameToGuid(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }
    }

    public static class Constants
    {
        /// <summary>The transform from an update-services package to the server's update XML; it ships beside this assembly.</summary>
        public static readonly string SdpToSusXmlTransformFileName =
            Path.Combine(Path.GetDirectoryName(new Uri(typeof(Constants).Assembly.CodeBase).LocalPath), "SdpToSusXml.xslt");
    }

    public static class ProductVersion
    {
        /// <summary>The version of this admin console, which the stand-in server shares.</summary>
        public static Version Version { get; } = new Version(10, 0, 17763, 1);
    }

    public static class FileSystemUtilities
    {
        public static void CreateDirectory(string path) => Directory.CreateDirectory(path);
    }

    public static class StringValidation
    {
        public static void ValidateUpdateContainerTitleString(string paramName, string value)
        {
            if (string.IsNullOrWhiteSpace(value) || value.Length > 200 || value.Any(char.IsControl))
            {
                throw new ArgumentException("A title must have 1 to 200 printable characters.", paramName);
            }
        }
    }

    public class XmlValidationError
    {
        public XmlValidationError(XmlSchemaException exception)
        {
            Exception = exception;
        }

        public XmlSchemaException Exception { get; }
    }

    public class XmlSchemaValidation
    {
        private readonly XmlSchemaSet _schemas = new XmlSchemaSet { XmlResolver = null };

        public void AddSchema(string schemaFile)
        {
            _schemas.Add(null, schemaFile);
        }

        public bool ValidateSchema(TextReader xml, out IList<XmlValidationError> errors)
        {
            var found = new List<XmlValidationError>();
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = _schemas, XmlResolver = null };
            settings.ValidationEventHandler += (sender, e) => found.Add(new XmlValidationError(e.Exception));
            using (var reader = XmlReader.Create(xml, settings))
            {
                while (reader.Read())
                {
                }
            }
            errors = found;
            return found.Count == 0;
        }
    }

    public class FileSystemHelper
    {
        private const uint Cancelled = 1223;
        private const uint NotSigned = 0x800B0100;
        private readonly UpdateServer _server;

        public FileSystemHelper(IUpdateServer updateServer)
        {
            _server = (UpdateServer)updateServer;
        }

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public void CopyFile(string source, string destination, bool overwrite) =>
            File.Copy(source, destination, overwrite);

        public void MoveFile(string source, string destination) =>
            File.Move(source, destination);

        public FileInfo GetFileInfo(string path) => new FileInfo(path);

        public byte[] GetSHA1HashForFile(string path) => Hash(SHA1.Create(), path);

        public byte[] GetSHA256HashForFile(string path) => Hash(SHA256.Create(), path);

        /// <summary>
        /// Packs the folder into cabinets name_1.cab, name_2.cab... of at most maxCabinetSize bytes of content each
        /// (a file larger than that gets a cabinet of its own); returns 0 or an error code.
        /// </summary>
        public uint CreateCabFromDirectory(string cabFileName, string sourceDirectory, CabinetProgressCallback callback,
            uint maxCabinetSize, ref int numberOfCabinets)
        {
            var source = sourceDirectory;
            var baseName = Path.Combine(Path.GetDirectoryName(cabFileName), Path.GetFileNameWithoutExtension(cabFileName));
            numberOfCabinets = 0;
            ZipArchive archive = null;
            long size = 0;
            try
            {
                foreach (var file in new DirectoryInfo(source).GetFiles("*", SearchOption.AllDirectories))
                {
                    if (archive == null || (size > 0 && size + file.Length > maxCabinetSize))
                    {
                        archive?.Dispose();
                        numberOfCabinets++;
                        archive = ZipFile.Open(baseName + "_" + numberOfCabinets + ".cab", ZipArchiveMode.Create);
                        size = 0;
                    }
                    archive.CreateEntryFromFile(file.FullName, file.FullName.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\'));
                    size += file.Length;
                    if (callback != null && !callback(file.FullName, (uint)file.Length))
                    {
                        return Cancelled;
                    }
                }
            }
            finally
            {
                archive?.Dispose();
            }
            return 0;
        }

        /// <summary>Lists (countOnly) or unpacks the files of a cabinet into the folder; returns 0 or an error code.</summary>
        public uint ExpandCabinetToDirectory(string cabFileName, string targetDirectory, CabinetProgressCallback callback, bool countOnly)
        {
            var target = targetDirectory;
            using (var archive = ZipFile.OpenRead(cabFileName))
            {
                foreach (var entry in archive.Entries)
                {
                    if (!countOnly)
                    {
                        var path = Path.Combine(target, entry.FullName.Replace('\\', Path.DirectorySeparatorChar));
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                    }
                    if (callback != null && !callback(entry.FullName, (uint)entry.Length))
                    {
                        return Cancelled;
                    }
                }
            }
            return 0;
        }

        public uint SignCabFile(string path, bool useCertificate) => Sign(path);

        public uint SignCabFileEx(string path, string timestampServer, bool noTimestamp) => Sign(path);

        public bool CheckCertificateSignature(string path, bool requireServerCertificate)
        {
            var local = path;
            if (!File.Exists(local))
            {
                return false;
            }
            var digest = Convert.ToBase64String(GetSHA256HashForFile(local));
            lock (_server.SignedDigests)
            {
                return _server.SignedDigests.Contains(digest);
            }
        }

        private uint Sign(string path)
        {
            var local = path;
            if (!File.Exists(local))
            {
                return NotSigned;
            }
            lock (_server.SignedDigests)
            {
                _server.SignedDigests.Add(Convert.ToBase64String(GetSHA256HashForFile(local)));
            }
            return 0;
        }

        private static byte[] Hash(HashAlgorithm algorithm, string path)
        {
            using (algorithm)
            using (var stream = File.OpenRead(path))
            {
                return algorithm.ComputeHash(stream);
            }
        }
    }
}

namespace Microsoft.UpdateServices.Administration.Internal
{
    public class PackagePublisherOperationCanceledException : OperationCanceledException
    {
        public PackagePublisherOperationCanceledException(string operation) : base("Publishing was canceled during " + operation + ".")
        {
        }
    }
}
