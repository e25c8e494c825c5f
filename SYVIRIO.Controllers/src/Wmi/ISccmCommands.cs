/*
 * Gathers the settings, deployment, WSUS, software, synchronization and update-group command
 * interfaces into one disposable contract, and adds lookups of clients, device collections and an
 * update's SMS revision number, a client update check per collection, and a category subscription
 * setter.
 */
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Emails;
using SYVIRIO.Controllers.Products;
using MELRERO.Wsus.Publisher;
using System;
using System.Collections.Generic;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmCommands : ISccmSettingsCommands, ISccmDeploymentCommands, ISccmWsusCommands, ISccmSoftwareCommands,
        ISccmSynchronizationCommands, ISccmSoftwareUpdateGroupCommands, IDisposable
    {
        IReadOnlyList<SccmClient> FindClients();

        IReadOnlyList<DeviceCollection> FindDeviceCollections();

        uint FindSmsRevisionNumber(Guid updateId);

        void InitiateClientUpdateCheckOperation(string collectionId);

        void SetSubscription(IReadOnlyList<Category> categories);
    }
}
