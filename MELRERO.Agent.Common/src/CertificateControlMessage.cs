using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a certificate control message.</summary>
    public sealed class CertificateControlMessage
    {
        /// <summary>
        /// Written as the first 4 bytes of every message, ahead of all entries.
        /// </summary>
        private const int CertificateControlMessageV1 = 0x43430100;
        private readonly CertificateControlEntry[] _entries;

        /// <summary>Initializes a new instance of the <see cref="CertificateControlMessage"/> class.</summary>
        /// <param name="entries">The message entries.</param>
        /// <exception cref="ArgumentNullException"><paramref name="entries"/> is null.</exception>
        public CertificateControlMessage( IEnumerable<CertificateControlEntry> entries )
        {
            Argument.NotNull( entries, nameof( entries ) );
            // ToArray takes a snapshot, so later changes to the caller's sequence do not alter the
            // message.
            _entries = entries.ToArray();
        }

        /// <summary>Gets the message entries.</summary>
        /// <value>The message entries.</value>
        public IReadOnlyList<CertificateControlEntry> Entries => _entries;

        /// <summary>Gets the raw message data including the message header.</summary>
        /// <returns>The raw message data including the message header.</returns>
        [SuppressMessage( "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0" ),
         SuppressMessage( "Microsoft.Design",
             "CA1062:Validate arguments of public methods",
             MessageId = "1" )]
        public byte[] GetRawData()
        {
            using ( var stream = new MemoryStream( 64 ) )
            {
                // Layout: a 4-byte header, then for each entry a 4-byte length and its raw bytes,
                // in entry order. One entry of 12 raw bytes gives 4 + 4 + 12 = 20 bytes; no
                // entries gives only the header.
                stream.Write( BitConverter.GetBytes( CertificateControlMessageV1 ), 0, 4 );

                var entries = _entries
                    .Select( entry => entry.GetRawData() );

                foreach ( byte[] raw in entries )
                {
                    stream.Write( BitConverter.GetBytes( raw.Length ), 0, 4 );
                    stream.Write( raw, 0, raw.Length );
                }

                return stream.ToArray();
            }
        }
    }
}
