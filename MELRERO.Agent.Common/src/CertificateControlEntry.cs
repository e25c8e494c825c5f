using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MELRERO.Agent.Common.Properties;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents entries in a certificate control message payload.</summary>
    public sealed class CertificateControlEntry
    {
        /// <summary>
        /// Tag values identify each field in the raw entry and must match what the reader of
        /// GetRawData expects.
        /// </summary>
        private const short CertificateTag = 1;
        private const short CertificateThumbprintTag = 2;
        private const short OperationTag = 3;
        private const short StoreNameTag = 4;
        /// <summary>
        /// An entry holds either a certificate (Add) or a thumbprint (any other accepted
        /// operation), never both; the unused one stays null.
        /// </summary>
        private readonly X509Certificate2 _certificate;
        private readonly string _certificateThumbprint;
        private readonly CertificateControlOperation _operation;
        private readonly string _storeName;

        /// <summary>Initializes a new instance of the <see cref="CertificateControlEntry"/> class.</summary>
        /// <param name="certificateThumbprint">The certificate thumbprint.</param>
        /// <param name="storeName">The certificate store name.</param>
        /// <param name="operation">The operation.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="storeName"/> or <paramref name="certificateThumbprint"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="operation"/> is unsupported,
        /// -or-
        /// <paramref name="storeName"/> is an empty string,
        /// -or-
        /// <paramref name="certificateThumbprint"/> is an empty string.
        /// </exception>
        public CertificateControlEntry(
            string certificateThumbprint,
            string storeName,
            CertificateControlOperation operation )
        {
            Argument.NotNullOrEmpty( certificateThumbprint, nameof( certificateThumbprint ) );
            Argument.NotNullOrEmpty( storeName, nameof( storeName ) );

            // Add entries come only from the certificate constructor, and None is rejected too.
            // Any other value, a number with no named member included, is accepted.
            if ( operation == CertificateControlOperation.Add
                 || operation == CertificateControlOperation.None )
                throw new ArgumentException( Resources.UnsupportedOperation, nameof( operation ) );

            _certificateThumbprint = certificateThumbprint;
            _storeName = storeName;
            _operation = operation;
        }

        /// <summary>Initializes a new instance of the <see cref="CertificateControlEntry"/> class.</summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="storeName">The certificate store name.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="certificate"/> or <paramref name="storeName"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="storeName"/> is an empty string.</exception>
        public CertificateControlEntry( X509Certificate2 certificate, string storeName )
        {
            Argument.NotNull( certificate, nameof( certificate ) );
            Argument.NotNullOrEmpty( storeName, nameof( storeName ) );

            _certificate = certificate;
            _storeName = storeName;
            // A certificate entry always has the Add operation; the store name is checked only for
            // being non-empty.
            _operation = CertificateControlOperation.Add;
        }

        /// <summary>Gets the certificate.</summary>
        /// <value>The certificate.</value>
        public X509Certificate2 Certificate => _certificate;

        /// <summary>Gets the certificate thumbprint.</summary>
        /// <value>The certificate thumbprint.</value>
        public string CertificateThumbprint => _certificateThumbprint;

        /// <summary>Gets the operation value.</summary>
        /// <value>The operation value.</value>
        public CertificateControlOperation Operation => _operation;

        /// <summary>Gets the certificate store name.</summary>
        /// <value>The certificate store name.</value>
        public string StoreName => _storeName;

        /// <summary>Gets the raw entry data.</summary>
        /// <returns>The raw entry data.</returns>
        [SuppressMessage( "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0" ),
         SuppressMessage( "Microsoft.Design",
             "CA1062:Validate arguments of public methods",
             MessageId = "1" )]
        public byte[] GetRawData()
        {
            // Each field is a 2-byte tag, a 2-byte length, then the data, all in the machine's
            // byte order. Operation and store name come first, then the certificate or the
            // thumbprint, whichever is set.
            using ( var stream = new MemoryStream( 64 ) )
            {
                // The operation is written as a 16-bit value, so this field is always 6 bytes: tag
                // 3, length 2, then the value.
                WriteTaggedValue( stream, BitConverter.GetBytes( (short) _operation ), OperationTag );
                // For example, a store name of "My" is 2 UTF-8 bytes, making a 6-byte field.
                WriteTaggedValue( stream, Encoding.UTF8.GetBytes( _storeName ), StoreNameTag );

                // Only one of the next two fields is written, because each constructor sets just
                // one of certificate and thumbprint.
                if ( _certificate != null )
                    WriteTaggedValue( stream, _certificate.GetRawCertData(), CertificateTag );

                if ( !string.IsNullOrEmpty( _certificateThumbprint ) )
                    WriteTaggedValue(
                        stream,
                        Encoding.UTF8.GetBytes( _certificateThumbprint ),
                        CertificateThumbprintTag );

                return stream.ToArray();
            }
        }

        private static void WriteTaggedValue( Stream stream, byte[] data, short tag )
        {
            stream.Write( BitConverter.GetBytes( tag ), 0, 2 );
            // The length is cast to short, so only data of up to 32767 bytes round-trips through
            // this field.
            stream.Write( BitConverter.GetBytes( (short) data.Length ), 0, 2 );
            stream.Write( data, 0, data.Length );
        }
    }
}
