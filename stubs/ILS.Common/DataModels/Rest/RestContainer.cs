// Stand-in for the outside ILS.Common library: an answer of the licence portal. "type" holds the full
// .NET name of what "resources.detailed" carries (typeof(X).ToString()), "statusCode" the HTTP status.
namespace ILS.Common.DataModels.Rest
{
    public class RestContainer
    {
        public string type { get; set; }

        public int statusCode { get; set; }

        public string href { get; set; }
    }
}
