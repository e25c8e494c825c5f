// Stand-in for the outside ILS.Common library: the error that a portal answer carries.
namespace ILS.Common.DataModels.Rest
{
    public class RestError
    {
        public string developerMessage { get; set; }
    }
}
