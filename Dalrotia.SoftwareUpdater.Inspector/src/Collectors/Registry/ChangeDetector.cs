using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Managed;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Dalrotia.SoftwareUpdater.Inspector.Utils;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Registry
{
    internal class ChangeDetector
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly DiaryWriter diaryWriter;
        internal readonly List<Product> DiffOutdatedProducts = new List<Product>();
        internal readonly List<Product> DiffUninstalledProducts = new List<Product>();
        internal readonly List<Product> DiffUptodateProducts = new List<Product>();

        /// <summary>
        /// Holds the lists in the order TakeSnapshot added them; Compare reads them by position.
        /// </summary>
        internal readonly List<IReadOnlyList<Product>> Snapshots = new List<IReadOnlyList<Product>>();

        public ChangeDetector(DiaryWriter diaryWriter)
        {
            this.ChangeDetected = false;
            this.diaryWriter = diaryWriter;
        }

        public bool ChangeDetected { get; set; }

        /// <summary>
        /// Needs at least six recorded lists, because index 5 is read unconditionally. Index 6 is
        /// read only when a product reaches that check.
        /// </summary>
        public void Compare()
        {
            // first index  : all managed products list BEFORE the scanning/INITIAL
            // second index : all uptodate products BEFORE the scanning/INITIAL
            // third index  : all outdated products BEFORE the scanning/INITIAL
            // fourth index : all managed products AFTER the scanning
            // fifth index  : all uptodate products AFTER the scanning
            // sixth index  : all outdated products AFTER the scanning

            // check in the outdated list AFTER the scan if they are in the outdated before, if not it means that the product was just discovered and is outdated
            foreach (Product product in Snapshots[5].Where(n => !Snapshots[2].Any(o => o.IsSameProduct(n, false))))
            {
                DiffOutdatedProducts.Add(product);
            }

            //Managed products and Product is installed for everyone
            foreach (Product product in Snapshots[0].Where(n => !n.UserInstallation && !Snapshots[3].Any(o => o.IsSameProduct(n, false) && !o.UserInstallation)))
            {
                // Products still present as machine-wide in the later managed list are skipped.
                // The rest count as uninstalled only if they are also absent from index 6.
                if (!Snapshots[6].Any(p => p.IsSameProduct(product, false)))
                {
                    DiffUninstalledProducts.Add(product);
                }
            }

            // Products that were outdated before the scan and up to date after it.
            foreach (Product product in Snapshots[2].Where(n => (Snapshots[4].Any(o => o.IsSameProduct(n, false)))))
            {
                DiffUptodateProducts.Add(product);
            }

            this.WriteDiaryEntry();
        }

        /// <summary>
        /// Appends three lists, or four when installedProducts is non-null, so the positions of
        /// later snapshots depend on that.
        /// </summary>
        public void TakeSnapshot(List<Product> managedProducts, List<Product> uptodateProducts, List<Product> outdatedProducts, List<Product> installedProducts)
        {
            this.Snapshots.Add(managedProducts);
            this.Snapshots.Add(uptodateProducts);
            this.Snapshots.Add(outdatedProducts);

            if (installedProducts != null)
            {
                this.Snapshots.Add(installedProducts);
            }
        }

        internal void WriteDiaryEntry()
        {
            var instance = InternalEventProxy.Instance;
            // only write a message if there are
            if (DiffOutdatedProducts.Count != 0 ||
                (Snapshots[5].Count != 0 &&
                 Snapshots[5].Count != Snapshots[2].Count)
                )
            {
                // Written when something became newly outdated or the outdated count changed, e.g.
                // 3 before and 2 after. An empty list after the scan skips it unless there are new
                // items.
                diaryWriter.AddProductsOutdatedCount("Number of outdated products: ", Snapshots[5].Count);
            }

            if (DiffOutdatedProducts.Count != 0)
            {
                foreach (Product product in DiffOutdatedProducts)
                {
                    diaryWriter.AddProductOutdatedEntry(
                        product.DisplayName,
                        product.DisplayVersion ?? product.Version,
                        product.LatestProductVersion,
                        product.NameAndArchitecture);
                }

                // ChangeDetected is only ever set to true here and below; nothing in this class
                // resets it.
                this.ChangeDetected = true;
            }

            // Runs on every call, whether or not an entry was written.
            instance.ResetProductNotification();

            // are the snapshot[] empty or is the managed / uptodate products list completley different
            if (Snapshots[5].Count == 0 && (DiffUninstalledProducts.Count > 0 || DiffUptodateProducts.Count > 0) ||
                //or there are no outdated products
                (Snapshots[5].Count == 0 && Snapshots[2].Count != 0))
            {
                diaryWriter.AddAllUptodateEntry();
                this.ChangeDetected = true;
            }
        }

        private Product GetProductFromList(EListType snapShotListType, Product productToFind)
        {
            var list = this.Snapshots;
            // Returns null rather than throwing when that list position was never recorded or
            // productToFind is null.
            if (list.Count <= (int)snapShotListType || list[(int)snapShotListType] == null ||
                productToFind == null)
            {
                return null;
            }

            return this.Snapshots[(int)snapShotListType].FirstOrDefault(element => element.IsSameProduct(productToFind, false));
        }

        private void SetMixpanelEntry(Product product)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>
            {
                {"Program Name", product.DisplayName},
                {"Program Version", product.DisplayVersion}
            };

            Tracker.Instance.SendEventAsync(EventType.ProgramInstalled, properties);
        }
    }
}
