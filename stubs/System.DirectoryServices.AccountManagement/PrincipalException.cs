// Stand-in for System.DirectoryServices.AccountManagement's exceptions: a store's error, and a store that can't be
// reached.
namespace System.DirectoryServices.AccountManagement
{
    public abstract class PrincipalException : SystemException
    {
        protected PrincipalException(string message) : base(message)
        {
        }
    }

    public class PrincipalServerDownException : PrincipalException
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }
}
