using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils
{
    /// <summary>Conversions for the engine wrappers' arguments.</summary>
    public static class Helpers
    {
        /// <summary>The object's binary serialization, as a scan's completion token carries it.</summary>
        public static byte[] SerializeObject(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static SecureString MakeSecureString(string value)
        {
            var secure = new SecureString();
            foreach (var c in value)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }
    }
}
