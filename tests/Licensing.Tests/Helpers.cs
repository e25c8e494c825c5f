using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MILATEC.Client.Api;
using MILATEC.Client.Api.DataModels;
using MILATEC.Client.Api.NodeLock;

namespace Licensing.Tests
{
    // Hardware signatures for machines without WMI, and the stored user that the program would hand in.
    public sealed class FixedSignature : IDriveSignature, INetworkSignature, IMachineSignature
    {
        public string Signature => "0011AABBCCDD";

        public bool Equals(string signature) => signature == Signature;
    }

    public sealed class StoredUser : ISecureCredentials
    {
        public Task<User> ReadAsync(string target, CancellationToken cancellationToken)
        {
            var password = new SecureString();
            foreach (char c in "secret")
                password.AppendChar(c);
            return Task.FromResult(new User { UserName = "user", Password = password });
        }

        public Task WriteAsync(string target, User user, CancellationToken cancellationToken) => Task.CompletedTask;
    }

    internal static class Files
    {
        // A licence as the portal would send it, with a signature that no key made.
        internal static byte[] License(string product, string machineId) => Encoding.UTF8.GetBytes(
            "{\"ProductName\":\"" + product + "\",\"ProductVersion\":\"1.0\",\"ProductId\":7,\"MachineId\":\"" + machineId +
            "\",\"Quantity\":5,\"StartDate\":\"01/01/2026 00:00:00 +00:00\",\"EndDate\":\"01/01/2099 00:00:00 +00:00\",\"Signature\":\"AAAA\"}");

        internal static byte[] Did(string machineId) => Encoding.UTF8.GetBytes("{\"Uid\":\"did:1\",\"MachineId\":\"" + machineId + "\"}");
    }
}
