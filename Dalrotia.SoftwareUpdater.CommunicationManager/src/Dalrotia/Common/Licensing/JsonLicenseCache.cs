/*
 * Keeps a single licence as JSON text in one file. Each Write replaces the whole file, and Read
 * parses it back.
 */
using System.IO;
using ServiceStack.Text;

namespace Dalrotia.Common.Licensing
{
    /// <summary>Keeps the last licence the launcher answered in a JSON file.</summary>
    public class JsonLicenseCache
    {
        private readonly FileInfo file;

        public JsonLicenseCache(FileInfo file)
        {
            this.file = file;
        }

        public License Read()
        {
            // A missing file gives null.
            return File.Exists(file.FullName) ? JsonSerializer.DeserializeFromString<License>(File.ReadAllText(file.FullName)) : null;
        }

        public void Write(License license)
        {
            // Creates the folder first; Write replaces any earlier contents.
            file.Directory?.Create();
            File.WriteAllText(file.FullName, JsonSerializer.SerializeToString(license));
        }
    }
}
