/*
 * Saves a proxy credential through ProxyCredentialController, loads it back and compares the user
 * name and the unprotected password. It then saves null and expects nothing to load.
 */
using System.Text;
using MELRERO.Core.Security;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class ProxyCredentialTests
    {
        [Fact]
        public void ProxyCredentialIsSavedLoadedBackAndCleared()
        {
            ProxyCredentialController.Save(new Credential(@"corp\proxyuser", SecureData.FromByteArray(Encoding.Unicode.GetBytes("p@ss"))));
            try
            {
                Assert.True(ProxyCredentialController.TryLoadCredential(out Credential loaded));
                Assert.Equal(@"corp\proxyuser", loaded.UserName);
                // The password was encoded as UTF-16 and is decoded the same way, and the
                // unprotected bytes are disposed as soon as the comparison is done.
                using (ZeroMemoryByteArray password = loaded.Password.Unprotect())
                    Assert.Equal("p@ss", Encoding.Unicode.GetString(password.Value));
            }
            finally
            {
                // Saving null clears the stored credential even when an assert above fails, and
                // the final assert confirms nothing remains.
                ProxyCredentialController.Save(null);
            }

            Assert.False(ProxyCredentialController.TryLoadCredential(out _));
        }
    }
}
