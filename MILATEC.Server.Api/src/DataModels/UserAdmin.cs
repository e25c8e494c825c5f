/*
 * Holds a User and Password pair as settable strings, with no checks.
 */
namespace MILATEC.Server.Api.DataModels
{
    public class UserAdmin
    {
        public string User
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }
    }
}
