using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A user's account or principal name could not be found in the directory.
    /// </summary>
    [Serializable]
    public class UserPrincipalException : Exception
    {
        public UserPrincipalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
