// Stand-in for the outside ILS.Common library: the payload of a portal answer.
namespace ILS.Common.DataModels.Rest
{
    public class RestResources<T>
    {
        public string name { get; set; }

        public T detailed { get; set; }
    }
}
