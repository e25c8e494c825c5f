/*
 * Supplies the fixed parts the licensing clients are built from. FixedSignature answers for drive,
 * network and machine alike. StoredUser hands out one set of credentials. Files builds the JSON
 * licence and identity files that tests place in storage. MemoryLeaStorage passes every storage
 * call on to an InMemoryStorage of its own.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Licensing.Lea;
using MILATEC.Client.Api;
using MILATEC.Client.Api.DataModels;
using MILATEC.Client.Api.NodeLock;

namespace Licensing.Tests
{
    // Hardware signatures for machines without WMI, and the stored user that the program would hand in.
    public sealed class FixedSignature : IDriveSignature, INetworkSignature, IMachineSignature
    {
        /// <summary>
        /// The same value serves all three signature interfaces. LeaTests passes an equal constant
        /// to its clients, which keeps its computed machine id in step with this value.
        /// </summary>
        public string Signature => "0011AABBCCDD";

        /// <summary>
        /// An ordinal string comparison against the fixed value.
        /// </summary>
        public bool Equals(string signature) => signature == Signature;
    }

    public sealed class StoredUser : ISecureCredentials
    {
        /// <summary>
        /// A new SecureString is filled on each call, so no caller shares one with another.
        /// </summary>
        public Task<User> ReadAsync(string target, CancellationToken cancellationToken)
        {
            var password = new SecureString();
            foreach (char c in "secret")
                password.AppendChar(c);
            return Task.FromResult(new User { UserName = "user", Password = password });
        }

        /// <summary>
        /// Writes are accepted and dropped, so nothing a client saves is read back.
        /// </summary>
        public Task WriteAsync(string target, User user, CancellationToken cancellationToken) => Task.CompletedTask;
    }

    /// <summary>
    /// Both files are built by string concatenation. Stored under names of the form
    /// "Product-Version-license.json" next to did.json, they are the files that the clients'
    /// stored-licence loading reads. Dates use the "MM/dd/yyyy HH:mm:ss zzz" text form that
    /// ClientApiTests round-trips.
    /// </summary>
    internal static class Files
    {
        // A licence as the portal would send it, with a signature that no key made.
        internal static byte[] License(string product, string machineId) => Encoding.UTF8.GetBytes(
            "{\"ProductName\":\"" + product + "\",\"ProductVersion\":\"1.0\",\"ProductId\":7,\"MachineId\":\"" + machineId +
            "\",\"Quantity\":5,\"StartDate\":\"01/01/2026 00:00:00 +00:00\",\"EndDate\":\"01/01/2099 00:00:00 +00:00\",\"Signature\":\"AAAA\"}");

        /// <summary>
        /// The identity file pairs a Uid with the machine id that the licence files must match.
        /// </summary>
        internal static byte[] Did(string machineId) => Encoding.UTF8.GetBytes("{\"Uid\":\"did:1\",\"MachineId\":\"" + machineId + "\"}");
    }

    // The program's licence store (040 hands its own in): here kept in memory.
    public sealed class MemoryLeaStorage : ILeaStorageStrategy
    {
        /// <summary>
        /// Each MemoryLeaStorage owns its own store, and every member below forwards to it
        /// unchanged.
        /// </summary>
        private readonly InMemoryStorage _storage = new InMemoryStorage();

        public void Delete(string id) => _storage.Delete(id);
        public bool Exists(string id) => _storage.Exists(id);
        public IReadOnlyCollection<string> FindIds(string filter) => _storage.FindIds(filter);
        public void HardDelete(string id) => _storage.HardDelete(id);
        public Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken) => _storage.ReadAllAsync(id, cancellationToken);
        public X509Certificate2 ReadCertificate() => _storage.ReadCertificate();
        public Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken) => _storage.RecoverAsync(id, cancellationToken);
        public void SaveCertificate(X509Certificate2 certificate) => _storage.SaveCertificate(certificate);
        public Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken) => _storage.WriteAllAsync(id, bytes, cancellationToken);
    }
}
