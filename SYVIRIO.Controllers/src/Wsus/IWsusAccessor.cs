/*
 * Declares WSUS server operations: certificate creation, import, export and store registration;
 * language lists; update deletion by object or by id, the id form returning a bool; category
 * lookups; and an update's creation time.
 */
using SYVIRIO.Controllers.Categories;
using MELRERO.Wsus.Publisher;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security;

namespace SYVIRIO.Controllers.Wsus
{
    public interface IWsusAccessor
    {
        bool AddCertificateToStores();

        StringCollection AvailableLanguages();
        void CreateSelfSignedCert();

        void DeleteUpdate(WsusUpdate update);

        bool DeleteUpdateById(Guid updateId);
        IReadOnlyList<Category> ExistingCategories();

        void ExportCertificate(string fileName);

        DateTime GetCreatedOn(Guid updateId);

        Microsoft.UpdateServices.Administration.IUpdateCategory GetUpdateCategory(Guid id);
        /// <summary>
        /// The PFX password comes as a SecureString rather than a plain string.
        /// </summary>
        void ImportCert(string pfxFile, SecureString password);

        bool IsPrerequisitePresent(Guid packageId);

        IReadOnlyList<Category> PotentialCategories(IEnumerable<PackageInfo> packages);
        StringCollection WsusLanguages();
    }
}
