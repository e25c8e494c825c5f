/*
 * Byte storage keyed by string id, with separate Delete and HardDelete plus RecoverAsync, and a
 * single X509 certificate slot read and written synchronously.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Client.Api
{
    public interface IStorageStrategy
    {
        bool Exists(string id);
        void Delete(string id);
        void HardDelete(string id);
        Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken);
        /// <summary>
        /// Returns the ids matching a filter string as a read-only collection.
        /// </summary>
        IReadOnlyCollection<string> FindIds(string filter);
        Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken);
        Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken);
        void SaveCertificate(X509Certificate2 certificate);
        X509Certificate2 ReadCertificate();

    }
}
