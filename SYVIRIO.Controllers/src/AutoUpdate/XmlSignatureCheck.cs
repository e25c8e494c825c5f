/*
 * Checks a stream's XML signature. It rejects a null stream, then returns whatever
 * FileIntegrityCheck.XmlSignatureByST reports.
 */
using System;
using System.IO;
using MELRERO.Core;
using MELRERO.Engines.Catalog;

namespace SYVIRIO.Controllers.AutoUpdate {
    internal static class XmlSignatureCheck {
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
        internal static bool CheckSignature(Stream stream) {
            Argument.NotNull(stream, nameof(stream));
            return FileIntegrityCheck.XmlSignatureByST(stream);
        }
    }
}
