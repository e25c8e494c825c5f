/*
 * Declares queries for software installed on clients, the only asynchronous and cancellable one
 * here, plus the subscribed categories and the published third-party categories.
 */
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Products;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmSoftwareCommands
    {
        Task<IReadOnlyList<InstalledClientSoftware>> FindAllSoftwareInstalledOnClientsAsync(CancellationToken cancellationToken);

        IReadOnlyList<Category> FindCategorySubscriptions();

        IReadOnlyList<Category> FindPublishedThirdPartyCategories();
    }
}
