/*
 * Credential holder with a SecureString password; Dispose nulls the property first and then
 * disposes the old string, so a repeat call finds null and does nothing.
 */
using System;
using System.Security;

namespace MILATEC.Client.Api.DataModels
{
    public sealed class User : IDisposable
    {
        public int OrganizationId { get; set; }
        public SecureString Password { get; set; }
        public string Role { get; set; }
        public string UserName { get; set; }

        public void Dispose()
        {
            SecureString password = Password;
            Password = null;
            password?.Dispose();
        }
    }
}
