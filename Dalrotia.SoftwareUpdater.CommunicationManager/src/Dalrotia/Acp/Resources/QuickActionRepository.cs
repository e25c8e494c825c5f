/*
 * Stores QuickAction resources by id, with no behaviour beyond its base.
 */
namespace Dalrotia.Acp.Resources
{
    public class QuickActionRepository : BaseResourceRepository<QuickAction>
    {
    }
}
