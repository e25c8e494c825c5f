namespace MELRERO.Licensing.Lea
{
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Threading.Tasks;
    using MILATEC.Client.Api;
    using MELRERO.Core;

    /// <summary>
    /// Proxy strategy implementation to wrap an <see cref="ILeaStorageStrategy"/> instance with the LEA API dependency classes.
    /// </summary>
    internal sealed class LeaStorageStrategy : IStorageStrategy
    {
        /// <summary>
        /// The strategy that will be wrapped.
        /// </summary>
        private readonly ILeaStorageStrategy _leaStorageStrategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaStorageStrategy"/> class.
        /// </summary>
        /// <param name="leaStorageStrategy">
        /// The strategy to wrap.
        /// </param>
        internal LeaStorageStrategy(ILeaStorageStrategy leaStorageStrategy)
        {
            // Every member forwards its call unchanged to this instance. Results, exceptions and
            // cancellation all come straight from the wrapped strategy, and this class adds no
            // caching, checks or conversion of its own.
            _leaStorageStrategy = leaStorageStrategy;
        }

        /// <inheritdoc/>
        public void Delete(string id) => _leaStorageStrategy.Delete(id);

        /// <inheritdoc/>
        public bool Exists(string id) => _leaStorageStrategy.Exists(id);

        /// <inheritdoc/>
        public IReadOnlyCollection<string> FindIds(string filter) => _leaStorageStrategy.FindIds(filter);

        /// <inheritdoc/>
        public void HardDelete(string id) => _leaStorageStrategy.HardDelete(id);

        /// <inheritdoc/>
        public Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken) =>
            _leaStorageStrategy.ReadAllAsync(id, cancellationToken);

        /// <inheritdoc/>
        public X509Certificate2 ReadCertificate() => _leaStorageStrategy.ReadCertificate();

        /// <inheritdoc/>
        public Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken) =>
            _leaStorageStrategy.RecoverAsync(id, cancellationToken);

        /// <inheritdoc/>
        public void SaveCertificate(X509Certificate2 certificate) =>
            _leaStorageStrategy.SaveCertificate(certificate);

        /// <inheritdoc/>
        public Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken) =>
            _leaStorageStrategy.WriteAllAsync(id, bytes, cancellationToken);
    }
}
