namespace Dalrotia.Acp.Resources
{
    /// <summary>Holds this application's one status, published under its host name.</summary>
    public class AppStatusRepository : BaseResourceRepository<AppStatus>
    {
        public void Update(string status, string message)
        {
            UpdateResource("status", new AppStatus { Status = status, Message = message });
        }
    }
}
