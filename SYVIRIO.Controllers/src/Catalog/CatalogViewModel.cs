/*
 * Keeps the session's package list, an id index over it, and two product-name sets whose
 * intersection is cached lazily. Bind with the catalog collection supplies the collection that
 * SaveIndex persists. Bind with packages fills the list and the index, and can replace the ST
 * product set. SetPublishedProducts replaces the published set and AddPublishedProduct grows it.
 * Every change to either product set clears the cached intersection, so the next read of
 * PublishedSTProducts rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.Catalog
{
	/// <summary>
	/// Session scoped view of different catalog related information.
	/// </summary>
	public sealed class CatalogViewModel
	{
		/// <summary>
		/// Product names compare case-insensitively, so "Abc" and "ABC" count as one product in
		/// both sets and in their intersection.
		/// </summary>
		private readonly HashSet<string> _allPublishedProducts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> _allSTProducts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly List<PackageInfo> _packages = new List<PackageInfo>(24000);
		private readonly Dictionary<Guid, PackageInfo> _packagesById = new Dictionary<Guid, PackageInfo>(24000);
		private readonly List<string> _publishedSTProducts = new List<string>(300);

		internal CatalogViewModel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogViewModel" /> class.
		/// </summary>
		public CatalogViewModel(UpdatesCatalogCollection updatesCatalog)
		{
			Bind(updatesCatalog);
		}

		public int PackageCount => _packages.Count;

		public IReadOnlyList<PackageInfo> Packages => _packages;

		internal IReadOnlyList<string> PublishedSTProducts
		{
			get
			{
				// An empty list means the cache is invalid; if the intersection really is empty,
				// it is recomputed on each read and gives the same result.
				if (_publishedSTProducts.Count == 0)
				{
					_publishedSTProducts.AddRange(_allPublishedProducts.Intersect(_allSTProducts));
				}

				return _publishedSTProducts;
			}
		}

		internal Version StCatalogVersion { get; private set; }

		internal UpdatesCatalogCollection UpdatesCatalog { get; private set; }

		internal void AddPackages(IReadOnlyCollection<PackageInfo> packages)
		{
			_packages.AddRange(packages);
		}

		internal void AddPublishedProduct(PackageInfo info)
		{
			_allPublishedProducts.Add(info.VendorProduct);
			InvalidatePublishedSTProductsCache();
		}

		internal void ApplyLanguageFilter(StringCollection languagesToDisplay)
		{
			// Walks backwards so RemoveAt never shifts an index still to be visited; only the list
			// is pruned, and the id index keeps its entries.
			for (var i = _packages.Count - 1; i > -1; i--)
			{
				var package = _packages[i];
				package.ApplyLanguageFilter(languagesToDisplay);
				if (!package.IsLanguageSelected)
				{
					_packages.RemoveAt(i);
				}
			}
		}

		internal void Bind(UpdatesCatalogCollection updatesCatalogs)
		{
			Argument.NotNull(updatesCatalogs, nameof(updatesCatalogs));

			UpdatesCatalog = updatesCatalogs;
		}

		internal void Bind(IReadOnlyCollection<PackageInfo> packages, Version catalogInfoContainerVersion, bool includeStProducts)
		{
			_packages.AddRange(packages);

			// Within one batch the first package of each id is indexed; Dictionary.Add throws if
			// an id is already indexed from an earlier Bind, so ClearPackages must run before
			// rebinding the same ids.
			foreach (var packageGroup in packages.GroupBy(q => q.PackageId))
			{
				_packagesById.Add(packageGroup.Key, packageGroup.First());
			}

			StCatalogVersion = catalogInfoContainerVersion;
			if (includeStProducts)
			{
				_allSTProducts.Clear();
				_allSTProducts.UnionWith(packages.Select(pkg => pkg.VendorProduct));
				InvalidatePublishedSTProductsCache();
			}
		}

		internal void ClearPackages()
		{
			_packages.Clear();
			_packagesById.Clear();
		}

		internal PackageInfo GetPackageInfoById(Guid updateId)
		{
			if (_packagesById != null)
			{
				return _packagesById.TryGetValue(updateId, out var info) ? info : null;
			}
			return null;
		}

		internal void SaveIndex()
		{
			UpdatesCatalog.Save();
		}

		internal void SetPublishedProducts(IEnumerable<WsusUpdate> wsusUpdates)
		{
			_allPublishedProducts.Clear();
			_allPublishedProducts.UnionWith(wsusUpdates.Select(update => update.VendorProduct));

			InvalidatePublishedSTProductsCache();
		}

		private void InvalidatePublishedSTProductsCache()
		{
			_publishedSTProducts.Clear();
		}
	}
}
