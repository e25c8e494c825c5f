// Stand-in for the outside ILS.Common library: an answer of the licence portal that carries a T.
namespace ILS.Common.DataModels.Rest
{
    public class RestContainer<T> : RestContainer
    {
        public RestContainer()
        {
            type = typeof(T).ToString();
        }

        public RestResources<T> resources { get; set; }
    }
}
