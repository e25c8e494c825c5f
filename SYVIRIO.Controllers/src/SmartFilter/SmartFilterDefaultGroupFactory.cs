/*
 * Builds the built-in filter groups for the package catalog, for WSUS publications, or for both,
 * depending on which flags are set in the requested GroupTypes. Each group pairs a display name
 * from SmartFilterResources with a match style, a category and zero or more rules. Each rule names
 * a field, an operator and the text to compare against. The rules are only data here.
 * FunctionFactory later turns a rule's field and text into a predicate, so each field must match a
 * property name of the filtered type once spaces are removed.
 */
using System.Collections.Generic;
using MELRERO.Engines.Catalog;
using SYVIRIO.Controllers.Properties;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class SmartFilterDefaultGroupFactory
    {
        public static IReadOnlyList<SmartFilterGroup> CreateDefaultFilters(GroupTypes groupTypes)
        {
            // Package groups come before publication groups, and within each set the order of Add
            // calls is the order of the returned list.
            var filterGroups = new List<SmartFilterGroup>();

            // HasFlag lets a single call with combined flags return both sets; if neither flag is
            // set, the list stays empty.
            if (groupTypes.HasFlag(GroupTypes.Package))
            {
                // No rule is added to this group. Every group with at most one rule uses
                // MatchStyle.Any, and every group with two or more rules uses MatchStyle.All.
                var starAllCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarAll, MatchStyle.Any, FilterCategory.Default);
                filterGroups.Add(starAllCatalog);

                var starIncludedCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarIncluded, MatchStyle.Any, FilterCategory.Default);
                // Rule values are resource strings such as Resources.Yes rather than booleans, so
                // the filtered property must be compared as that text.
                starIncludedCatalog.AddRule(new SmartFilterRule("IsSelected", SearchOperator.Is, Resources.Yes));
                filterGroups.Add(starIncludedCatalog);

                var starPublishedCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarPublished, MatchStyle.Any, FilterCategory.Default);
                // Published uses IsNot with the No text, while the next group, not published, uses
                // Is with the same text.
                starPublishedCatalog.AddRule(new SmartFilterRule("InWsus", SearchOperator.IsNot, Resources.No));
                filterGroups.Add(starPublishedCatalog);

                var starNotPublishedCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarNotPublished, MatchStyle.Any, FilterCategory.Default);
                starNotPublishedCatalog.AddRule(new SmartFilterRule("InWsus", SearchOperator.Is, Resources.No));
                filterGroups.Add(starNotPublishedCatalog);

                var starRevisedMetadataCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarRevisedMetadata, MatchStyle.All, FilterCategory.Default);
                // Both rules sit in an All group: the item must be newer, and the IsNot rule
                // excludes expired items.
                starRevisedMetadataCatalog.AddRule(new SmartFilterRule("IsNewerYes", SearchOperator.Is, Resources.Yes));
                starRevisedMetadataCatalog.AddRule(new SmartFilterRule("IsExpiredYes", SearchOperator.IsNot, Resources.Yes));
                filterGroups.Add(starRevisedMetadataCatalog);

                // Only this package group and the publication All group set IsInitialFilter, which
                // gives one initial group per set.
                var starLatestNotPublishedCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarLatestNotPublished, MatchStyle.All, FilterCategory.Default)
                    {
                        IsInitialFilter = true // this us the initial filter when the program starts
                    };
                starLatestNotPublishedCatalog.AddRule(new SmartFilterRule("InWsus", SearchOperator.Is, Resources.No));
                starLatestNotPublishedCatalog.AddRule(new SmartFilterRule("IsSupersededYes", SearchOperator.IsNot, Resources.Yes));
                // This rule compares against the description text of DownloadMethod.Download, so
                // it depends on that description staying the same.
                starLatestNotPublishedCatalog.AddRule(new SmartFilterRule("DownloadMethodDescription", SearchOperator.IsNot, DownloadMethod.Download.ToDescription()));
                filterGroups.Add(starLatestNotPublishedCatalog);

                var starDetectoidsCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarDetectiods, MatchStyle.Any, FilterCategory.Default);
                starDetectoidsCatalog.AddRule(new SmartFilterRule("IsDetectoidYes", SearchOperator.Is, Resources.Yes));
                filterGroups.Add(starDetectoidsCatalog);

                var starBundlesCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarBundles, MatchStyle.Any, FilterCategory.Default);
                // The count is compared with the string "0" because every rule carries its value
                // as text.
                starBundlesCatalog.AddRule(new SmartFilterRule("BundledCount", SearchOperator.IsNot, "0"));
                filterGroups.Add(starBundlesCatalog);

                var starPublishedMetadataCatalog = new SmartFilterGroup(GroupTypes.Package,
                    SmartFilterResources.SmartFilter_StarPublishedMetadata, MatchStyle.All, FilterCategory.Default);
                // Published metadata needs both InWsus and IsMetadataOnlyYesNo to be Yes; the same
                // two rules are repeated for the publication set.
                starPublishedMetadataCatalog.AddRule(new SmartFilterRule("InWsus", SearchOperator.Is, Resources.Yes));
                starPublishedMetadataCatalog.AddRule(new SmartFilterRule("IsMetadataOnlyYesNo", SearchOperator.Is, Resources.Yes));
                filterGroups.Add(starPublishedMetadataCatalog);
            }

            if (groupTypes.HasFlag(GroupTypes.WsusPublication))
            {
                // For publications, the All group with no rules is the initial one, unlike the
                // package set, where it is the latest-not-published group.
                var starAllPublication = new SmartFilterGroup(GroupTypes.WsusPublication,
                    SmartFilterResources.SmartFilter_StarAll, MatchStyle.Any, FilterCategory.Default)
                    {
                        IsInitialFilter = true // this us the initial filter when the program starts
                    };
                filterGroups.Add(starAllPublication);

                var starIncludedPublication = new SmartFilterGroup(GroupTypes.WsusPublication,
                    SmartFilterResources.SmartFilter_StarIncluded, MatchStyle.Any, FilterCategory.Default);
                starIncludedPublication.AddRule(new SmartFilterRule("IsSelected", SearchOperator.Is, Resources.Yes));
                filterGroups.Add(starIncludedPublication);

                var starPublishedMetadataPublication = new SmartFilterGroup(GroupTypes.WsusPublication,
                    SmartFilterResources.SmartFilter_StarPublishedMetadata, MatchStyle.All, FilterCategory.Default);
                starPublishedMetadataPublication.AddRule(new SmartFilterRule("InWsus", SearchOperator.Is, Resources.Yes));
                starPublishedMetadataPublication.AddRule(new SmartFilterRule("IsMetadataOnlyYesNo", SearchOperator.Is, Resources.Yes));
                filterGroups.Add(starPublishedMetadataPublication);
            }

            // Every group is newly constructed on each call, so changes a caller makes to them do
            // not carry into later calls.
            return filterGroups;
        }
    }
}
