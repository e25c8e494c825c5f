// Stand-in for the outside ILS.Common library: the user sent to the licence portal.
namespace ILS.Common.DataModels
{
    public class UserDto
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Role { get; set; }
        public string OrganizationId { get; set; }
    }
}
