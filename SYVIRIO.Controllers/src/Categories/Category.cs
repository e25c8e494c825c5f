/*
 * Models an update category (company, product family or product) built either from WSUS API
 * categories or from WMI query rows. The WMI path fills instance and parent ids.
 * BuildSccmCategories uses those ids to link each category to its parent and grandparent and fill
 * in its company, family and product names. BuildWsusCategories fills the same names from the WSUS
 * parent chain. CategoriesToIgnore gathers the WMI ids of one company and everything beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.Controllers.Categories
{
	[System.Diagnostics.DebuggerDisplay("Type={CategoryTypeName} Name={Name} Subscribed={IsSubscribed}")]
	public sealed class Category
	{
		private readonly bool _allowSubscription;
		private readonly uint _categoryInstanceId;
		private readonly string _categoryInstanceUniqueId;
		private readonly CategoryType _categoryType;
		private readonly bool _isNew;
		private readonly string _localizedCategoryInstanceName;
		private readonly int _localizedPropertyLocaleId;
		private readonly uint _parentCategoryInstanceId;
		private readonly string _sourceSite;
		private readonly Guid _wsusInstanceUid;
		private string _categoryTypeName;
		private string _company;
		private bool _initiallySubscribed;
		private bool _isDeleted;
		private bool _isParentSubscribed;
		private bool _isSubscribed;
		private string _product;
		private string _productFamily;

		/// <summary>
		/// Name is taken from the field that matches the type; for any other type it stays null.
		/// Instance ids stay zero and AllowSubscription stays false in this path.
		/// </summary>
		internal Category(string company, string productFamily, string product, Guid id, CategoryType categoryType, bool isNew)
		{
			_company = company;
			_productFamily = productFamily;
			_product = product;
			_wsusInstanceUid = id;
			_categoryType = categoryType;
			_isNew = isNew;

			_categoryTypeName = categoryType.ToString();

			switch (categoryType)
			{
				case CategoryType.Company:
					_localizedCategoryInstanceName = company;
					break;
				case CategoryType.ProductFamily:
					_localizedCategoryInstanceName = productFamily;
					break;
				case CategoryType.Product:
					_localizedCategoryInstanceName = product;
					break;
			}
		}

		/// <summary>
		/// Each property is unboxed directly, so the WMI value must already have the exact type
		/// being cast to; LocaleID is unboxed as uint and then narrowed to int.
		/// </summary>
		internal Category(WqlQueryResult result)
		{
			_allowSubscription = (bool)result.GetPropertyValue("AllowSubscription");
			_categoryInstanceUniqueId = (string)result.GetPropertyValue("CategoryInstance_UniqueID");
			if (!string.IsNullOrEmpty(_categoryInstanceUniqueId))
			{
				// The Id is the text after the first colon, parsed as a GUID; with no colon Id
				// stays Guid.Empty, and text that is not a GUID makes the Guid constructor throw.
				var pos = _categoryInstanceUniqueId.IndexOf(':');
				if (pos >= 0)
				{
					_wsusInstanceUid = new Guid(_categoryInstanceUniqueId.Substring(pos + 1));
				}
			}

			_categoryInstanceId = (uint)result.GetPropertyValue("CategoryInstanceID");
			_categoryTypeName = (string)result.GetPropertyValue("CategoryTypeName");
			_isSubscribed = (bool)result.GetPropertyValue("IsSubscribed");
			_localizedCategoryInstanceName = (string)result.GetPropertyValue("LocalizedCategoryInstanceName");
			_localizedPropertyLocaleId = (int)(uint)result.GetPropertyValue("LocalizedPropertyLocaleID");
			_parentCategoryInstanceId = (uint)result.GetPropertyValue("ParentCategoryInstanceID");
			_sourceSite = (string)result.GetPropertyValue("SourceSite");

			CategoryType catType;
			// Parsing is case-sensitive; an unrecognised type name becomes (CategoryType)(-1),
			// which matches none of the switch cases in BuildSccmCategories.
			_categoryType = Enum.TryParse(CategoryTypeName, false, out catType) ? catType : (CategoryType)(-1);
		}

		/// <summary>
		/// Gets the array of categories that were fetched from SCCM. This allows the caller to compare with all of the categories that were fetched from WSUS.
		/// </summary>
		internal static IReadOnlyList<Category> BuildSccmCategories(IReadOnlyList<Category> thirdPartyCategories)
		{
			// The input objects are changed in place: each records its current subscription as the
			// initial one, copies its parent's subscription, and gets its name fields filled from
			// its own name and its ancestors.
			foreach (var category in thirdPartyCategories)
			{
				category.InitiallySubscribed = category.IsSubscribed;

				var parentCategory = GetParentCategory(category, thirdPartyCategories);
				if (parentCategory != null)
				{
					category.IsParentSubscribed = parentCategory.IsSubscribed;
				}

				switch (category.CategoryType)
				{
					case CategoryType.Company:
						category.Company = category.Name;
						break;

					case CategoryType.ProductFamily:
						category.ProductFamily = category.Name;
						category.Company = parentCategory?.Name;
						break;

					case CategoryType.Product:
						category.Product = category.Name;
						// A product under a family takes the family's name, and the grandparent's
						// name as company; a product directly under a company takes that company;
						// with no parent found, only Product is set.
						if (parentCategory != null && parentCategory.CategoryType == CategoryType.ProductFamily)
						{
							category.ProductFamily = parentCategory.Name;
							var parentParentCategory = GetParentCategory(parentCategory, thirdPartyCategories);
							category.Company = parentParentCategory?.Name;
						}
						else if (parentCategory != null && parentCategory.CategoryType == CategoryType.Company)
						{
							category.Company = parentCategory.Name;
						}
						break;
				}
			}

			// Returns a new sorted array; the default string comparer puts null names before
			// non-null ones, so categories missing a company sort first.
			return thirdPartyCategories.OrderBy(category => category.Company)
				.ThenBy(category => category.ProductFamily)
				.ThenBy(category => category.Product).ToArray();
		}

		/// <summary>
		/// Builds a category list from the WSUS server.
		/// </summary>
		internal static IList<Category> BuildWsusCategories(IReadOnlyList<IUpdateCategory> collection)
		{
			Argument.NotNull(collection, nameof(collection));

			var wsusCategories = new List<Category>();
			foreach (var category in collection)
			{
				var vendorProductFamily = string.Empty;
				var vendor = string.Empty;
				// Each category matches at most one of the three type checks, so it adds at most
				// one entry, and other types add none; a missing family or vendor for a product
				// stays empty rather than null.
				if (category.Type == UpdateCategoryType.Product)
				{
					// Walks up at most two levels: a product family parent is recorded and
					// skipped, then a company is looked for at the next level, so a product
					// directly under a company gets an empty family.
					var category1 = category.GetParentUpdateCategory();
					if (category1 != null && category1.Type == UpdateCategoryType.ProductFamily)
					{
						vendorProductFamily = category1.Title;
						category1 = category1.GetParentUpdateCategory();
					}
					if (category1 != null && category1.Type == UpdateCategoryType.Company)
					{
						vendor = category1.Title;
					}
					wsusCategories.Add(new Category(vendor, vendorProductFamily, category.Title, category.Id, category.Type.ToCategoryType(), false));
				}
				if (category.Type == UpdateCategoryType.ProductFamily)
				{
					var category2 = category.GetParentUpdateCategory();
					if (category2 != null && category2.Type == UpdateCategoryType.Company)
					{
						vendor = category2.Title;
					}
					wsusCategories.Add(new Category(vendor, category.Title, null, category.Id, category.Type.ToCategoryType(), false));
				}
				if (category.Type == UpdateCategoryType.Company)
				{
					wsusCategories.Add(new Category(category.Title, null, null, category.Id, category.Type.ToCategoryType(), false));
				}
			}

			return wsusCategories;
		}

		/// <summary>
		/// Provides a list of Id's for categories that we will ignore when they come from the WSUS server.
		/// </summary>
		internal static HashSet<uint> CategoriesToIgnore(string companyName, IReadOnlyCollection<WqlQueryResult> results)
		{
			// If the company is not found its id is 0, both lookups return empty arrays, and the
			// result is just {0}.
			var companyId = FindCompany(companyName, results);
			var productFamilyIds = FindProductFamilies(companyId, results);
			var productIds = FindProducts(companyId, productFamilyIds, results);

			// The set removes duplicates, because product families also pass the parent test in
			// FindProducts.
			var ignore = new HashSet<uint>(new List<uint> { companyId });
			ignore.UnionWith(productFamilyIds);
			ignore.UnionWith(productIds);

			return ignore;
		}

		internal static uint CategoryId(WqlQueryResult result)
		{
			return (uint)result.GetPropertyValue("CategoryInstanceID");
		}

		private static uint FindCompany(string companyName, IEnumerable<WqlQueryResult> list)
		{
			// Names match with ordinal, case-sensitive string equality, and the first matching
			// Company row wins.
			var company = list.FirstOrDefault(o => (string)o.GetPropertyValue("LocalizedCategoryInstanceName") == companyName && (string)o.GetPropertyValue("CategoryTypeName") == "Company");
			if (company == null)
			{
				Logging.WriteLog(Resources.CouldNotFindVendor_1, companyName);
				return 0;
			}
			return CategoryId(company);
		}

		private static uint[] FindProductFamilies(uint companyId, IEnumerable<WqlQueryResult> list)
		{
			if (companyId == 0)
			{
				return Array.Empty<uint>();
			}
			return list.Where(o => (uint)o.GetPropertyValue("ParentCategoryInstanceID") == companyId && (string)o.GetPropertyValue("CategoryTypeName") == "ProductFamily").Select(CategoryId).ToArray();
		}

		private static uint[] FindProducts(uint companyId, IEnumerable<uint> productFamilyIds, IEnumerable<WqlQueryResult> list)
		{
			if (companyId == 0)
			{
				return Array.Empty<uint>();
			}
			// Any row whose parent is the company or one of its families is included whatever its
			// type name, so families appear here as well.
			return list.Where(o => (uint)o.GetPropertyValue("ParentCategoryInstanceID") == companyId || productFamilyIds.Contains((uint)o.GetPropertyValue("ParentCategoryInstanceID"))).Select(CategoryId).ToArray();
		}

		private static Category GetParentCategory(Category category, IEnumerable<Category> categories)
		{
			// A parent id of 0 marks a root; otherwise the first category with that instance id is
			// found by linear search.
			if (category.ParentCategoryInstanceId == 0) { return null; }
			return categories.FirstOrDefault(category1 => category1.CategoryInstanceId == category.ParentCategoryInstanceId);
		}

		public bool AllowSubscription => _allowSubscription;

		public uint CategoryInstanceId => _categoryInstanceId;

		public string CategoryInstanceUniqueId => _categoryInstanceUniqueId;

		public CategoryType CategoryType => _categoryType;

		public string CategoryTypeName
		{
			get { return _categoryTypeName; }
			set { _categoryTypeName = value; }
		}

		public string Company
		{
			get { return _company; }
			set { _company = value; }
		}

		public Guid Id => _wsusInstanceUid;

		public bool InitiallySubscribed
		{
			get { return _initiallySubscribed; }
			set { _initiallySubscribed = value; }
		}

		public bool IsDeleted
		{
			get { return _isDeleted; }
			set { _isDeleted = value; }
		}

		public bool IsNew => _isNew;

		public bool IsParentSubscribed
		{
			get { return _isParentSubscribed; }
			set { _isParentSubscribed = value; }
		}

		public bool IsSubscribed
		{
			get { return _isSubscribed; }
			set { _isSubscribed = value; }
		}

		public int LocaleId => _localizedPropertyLocaleId;

		public string Name => _localizedCategoryInstanceName;

		public uint ParentCategoryInstanceId => _parentCategoryInstanceId;

		public string Product
		{
			get { return _product; }
			set { _product = value; }
		}

		public string ProductFamily
		{
			get { return _productFamily; }
			set { _productFamily = value; }
		}

		public string SourceSite => _sourceSite;
	}
}
