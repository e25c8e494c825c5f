using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Checks a timestamp server before files are signed with it: it asks the server to countersign
    /// a digest, and the server is good when it answers with a signed timestamp.
    /// </summary>
    public static class DigitalSignature
    {
        // SPC_TIME_STAMP_REQUEST_OBJID 1.3.6.1.4.1.311.3.2.1, PKCS#7 data 1.2.840.113549.1.7.1 and signedData 1.2.840.113549.1.7.2.
        private static readonly byte[] TimeStampRequestOid = { 0x2B, 0x06, 0x01, 0x04, 0x01, 0x82, 0x37, 0x03, 0x02, 0x01 };
        private static readonly byte[] DataOid = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x07, 0x01 };
        private static readonly byte[] SignedDataOid = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x07, 0x02 };

        /// <summary>
        /// Sends the server an Authenticode timestamp request.
        /// </summary>
        /// <returns><c>true</c> when the server answers with a signed timestamp.</returns>
        /// <exception cref="CodeSigningException">The server could not be reached.</exception>
        public static async Task<bool> IsValidTimestampServerAsync(Uri timestampServer, CountersignatureType countersignatureType, CancellationToken cancellationToken)
        {
            Argument.NotNull(timestampServer, nameof(timestampServer));
            if (countersignatureType != CountersignatureType.Authenticode)
            {
                throw new ArgumentOutOfRangeException(nameof(countersignatureType), countersignatureType, null);
            }

            byte[] digest;
            using (var sha = SHA256.Create())
            {
                digest = sha.ComputeHash(Guid.NewGuid().ToByteArray());
            }

            // TimeStampRequest ::= SEQUENCE { countersignatureType OID, content ContentInfo { data OID, [0] OCTET STRING } }
            byte[] request = Der(0x30, Der(0x06, TimeStampRequestOid), Der(0x30, Der(0x06, DataOid), Der(0xA0, Der(0x04, digest))));

            try
            {
                using (var client = new HttpClient())
                using (var content = new StringContent(Convert.ToBase64String(request)))
                {
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    using (var response = await client.PostAsync(timestampServer, content, cancellationToken).ConfigureAwait(false))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            return false;
                        }

                        string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return IsSignedData(body);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                throw new CodeSigningException(ex.Message, ex);
            }
            catch (WebException ex)
            {
                throw new CodeSigningException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Whether the base64 answer is a PKCS#7 ContentInfo of type signedData.
        /// </summary>
        private static bool IsSignedData(string base64)
        {
            byte[] answer;
            try
            {
                answer = Convert.FromBase64String(base64.Trim());
            }
            catch (FormatException)
            {
                return false;
            }

            if (answer.Length < 2 || answer[0] != 0x30)
            {
                return false;
            }

            // Skips the outer SEQUENCE's length, then expects the signedData OID.
            int index = (answer[1] & 0x80) == 0 ? 2 : 2 + (answer[1] & 0x7F);
            return answer.Length >= index + 2 + SignedDataOid.Length
                   && answer[index] == 0x06
                   && answer[index + 1] == SignedDataOid.Length
                   && answer.Skip(index + 2).Take(SignedDataOid.Length).SequenceEqual(SignedDataOid);
        }

        private static byte[] Der(byte tag, params byte[][] parts)
        {
            int length = parts.Sum(part => part.Length);
            using (var stream = new MemoryStream())
            {
                stream.WriteByte(tag);
                if (length < 0x80)
                {
                    stream.WriteByte((byte)length);
                }
                else
                {
                    byte[] bytes = Enumerable.Reverse(BitConverter.GetBytes(length)).SkipWhile(b => b == 0).ToArray();
                    stream.WriteByte((byte)(0x80 | bytes.Length));
                    stream.Write(bytes, 0, bytes.Length);
                }

                foreach (byte[] part in parts)
                {
                    stream.Write(part, 0, part.Length);
                }

                return stream.ToArray();
            }
        }
    }
}
