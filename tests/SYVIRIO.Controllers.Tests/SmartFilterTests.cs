/*
 * Runs smart filters over three in-memory packages that differ by vendor and by whether they are
 * already published: a built-in filter from the default group factory, a vendor rule, and a
 * composite filter that adds one nested filter's matches and removes another's. The composite
 * filter is also round-tripped through the database serializer and must still give the same
 * result. A rule on a field the packages lack must raise SmartFilterException.
 */
using System.Collections.Generic;
using System.Linq;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.SmartFilter;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class SmartFilterTests
    {
        [Fact]
        public void DefaultSingleAndCompositeFiltersMatchThePackages()
        {
            var publishedAcme = new PackageInfo { Title = "A", VendorName = "Acme", IsInWsus = true };
            var newAcme = new PackageInfo { Title = "B", VendorName = "Acme", IsInWsus = false };
            var publishedOther = new PackageInfo { Title = "C", VendorName = "Other", IsInWsus = true };
            PackageInfo[] packages = { publishedAcme, newAcme, publishedOther };

            // ToList makes the defaults a mutable list so the vendor filter can be added; the
            // composite filter's nested rules are resolved by name against this list.
            List<SmartFilterGroup> filters = SmartFilterDefaultGroupFactory.CreateDefaultFilters(GroupTypes.Package).ToList();
            SmartFilterGroup published = filters.Single(filter => filter.Name == SmartFilterResources.SmartFilter_StarPublished);
            var acme = new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All);
            acme.AddRule(new SmartFilterRule("VendorName", SearchOperator.Is, "Acme"));
            var acmeNotPublished = new SmartFilterGroup(GroupTypes.PackageComposite, "Acme not published", MatchStyle.All);
            // Each nested rule names another filter in the list; the result shows that Add takes
            // that filter's matches and Remove subtracts them, so vendor minus published leaves
            // only the unpublished package.
            acmeNotPublished.AddRule(new SmartFilterRule("Acme", SearchOperator.NestedFilter, "Add"));
            acmeNotPublished.AddRule(new SmartFilterRule(published.Name, SearchOperator.NestedFilter, "Remove"));
            filters.Add(acme);

            // Assert.Equal on sequences compares order as well, so the filter is expected to keep
            // the packages in input order.
            Assert.Equal(new[] { publishedAcme, publishedOther }, SmartFilterQuery.ExecuteSingleFilter(packages, published));
            Assert.Equal(new[] { newAcme }, SmartFilterQuery.ExecuteCompositeFilter(packages, acmeNotPublished, filters));

            // As the shared database keeps it.
            SmartFilterGroup stored = AccessorUtilities.Serialize(acmeNotPublished).Deserialize<SmartFilterGroup>();
            // The category comes out Custom although the test never sets it.
            Assert.Equal(new object[] { GroupTypes.PackageComposite, MatchStyle.All, FilterCategory.Custom }, new object[] { stored.FilterGroupTypes, stored.MatchType, stored.FilterCategory });
            Assert.Equal(new[] { newAcme }, SmartFilterQuery.ExecuteCompositeFilter(packages, stored, filters));

            var unknownField = new SmartFilterGroup(GroupTypes.Package, "Broken", MatchStyle.Any);
            unknownField.AddRule(new SmartFilterRule("NoSuchField", SearchOperator.Is, "x"));
            // An unknown field name fails the whole filter rather than just matching nothing.
            Assert.Throws<SmartFilterException>(() => SmartFilterQuery.ExecuteSingleFilter(packages, unknownField));
        }
    }
}
