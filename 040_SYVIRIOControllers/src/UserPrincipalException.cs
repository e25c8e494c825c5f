using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A user principal name could not be found for an account.
    /// </summary>
    [Serializable]
    public sealed class UserPrincipalException : Exception
    {
        public UserPrincipalException(string message)
            : base(message)
        {
        }
    }
}
