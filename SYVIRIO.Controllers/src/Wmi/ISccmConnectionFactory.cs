/*
 * Supplies an ISccmConnection, through a blocking call or an awaitable one.
 */
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmConnectionFactory
    {
        ISccmConnection GetSccmConnection();
        Task<ISccmConnection> GetSccmConnectionAsync();
    }
}
