/*
 * Reads the first line of an embedded resource named after the executing assembly plus
 * ".Licensing.KrRes.txt", base64-decodes it and decrypts it with Rijndael using the key and IV in
 * the code. A missing resource or an empty first line yields an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class Kr
    {
        public string Fetch()
        {
            string plaintext;
            string resourceName = Assembly.GetExecutingAssembly().GetName().Name + ".Licensing.KrRes.txt";
            Stream krStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

            if (krStream == null)
            {
                return string.Empty;
            }

            var reader = new StreamReader(krStream);
            var cipherText = reader.ReadLine();
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            // Throws FormatException if the line is not valid base64; nothing in this method
            // catches it.
            var bytes = Convert.FromBase64String(cipherText);
            using (RijndaelManaged dog = new RijndaelManaged())
            {
                dog.Key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
                dog.IV = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==");
                ICryptoTransform fetchTransform = dog.CreateDecryptor(dog.Key, dog.IV);
                CryptoStream decryptionStream = null;

                try
                {
                    decryptionStream = new CryptoStream(new MemoryStream(bytes), fetchTransform, CryptoStreamMode.Read);
                    using (StreamReader decryptReader = new StreamReader(decryptionStream))
                    {
                        // Disposing the reader also disposes the wrapped stream, so the variable
                        // is cleared; finally then disposes it only if the StreamReader
                        // constructor threw.
                        decryptionStream = null;
                        plaintext = decryptReader.ReadToEnd();
                    }
                }
                finally
                {
                    if (decryptionStream != null)
                    {
                        decryptionStream.Dispose();
                    }
                }
            }

            return plaintext;
        }
    }
}
