namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    /// <summary>
    ///     The HTTP requests made to the account backend; HttpClient is the implementation
    /// </summary>
    public interface IHttpClient
    {
        string Get(string uri);

        string Post(string json);
    }
}
