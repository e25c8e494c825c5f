using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// A named smart filter: its rules and how they combine. It is stored as XML in the shared database.
    /// </summary>
    public sealed class SmartFilterGroup
    {
        public SmartFilterGroup()
        {
        }

        /// <summary>
        /// A new filter of the type, with no name and no rules yet.
        /// </summary>
        public SmartFilterGroup(GroupTypes groupTypes)
        {
            FilterGroupTypes = groupTypes;
        }

        public SmartFilterGroup(GroupTypes groupTypes, string name, MatchStyle matchType)
            : this(groupTypes, name, matchType, FilterCategory.Custom)
        {
        }

        public SmartFilterGroup(GroupTypes groupTypes, string name, MatchStyle matchType, FilterCategory filterCategory)
        {
            FilterGroupTypes = groupTypes;
            Name = name;
            MatchType = matchType;
            FilterCategory = filterCategory;
        }

        public string Name { get; set; }

        public GroupTypes FilterGroupTypes { get; set; }

        public MatchStyle MatchType { get; set; }

        public FilterCategory FilterCategory { get; set; }

        /// <summary>
        /// Package filters filter the catalog, the others the published updates.
        /// </summary>
        [XmlIgnore]
        public FilterUsage Usage =>
            (FilterGroupTypes & GroupTypes.AllPackage) != 0 ? FilterUsage.Catalog : FilterUsage.Published;

        /// <summary>
        /// The filter shown first when the program starts.
        /// </summary>
        public bool IsInitialFilter { get; set; }

        public List<SmartFilterRule> Rules { get; set; } = new List<SmartFilterRule>();

        [XmlIgnore]
        public DateTime LastModifiedDate { get; set; }

        public void AddRule(SmartFilterRule rule)
        {
            Rules.Add(rule);
        }

        /// <summary>
        /// A copy under another name, with copies of the rules.
        /// </summary>
        public SmartFilterGroup CreateCopy(string name) =>
            new SmartFilterGroup(FilterGroupTypes, name, MatchType, FilterCategory)
            {
                IsInitialFilter = IsInitialFilter,
                LastModifiedDate = LastModifiedDate,
                Rules = Rules.Select(rule => new SmartFilterRule(rule.Field, rule.SearchOperator, rule.SearchText)).ToList()
            };

        /// <summary>
        /// Adds the rules after those the filter has.
        /// </summary>
        public void AddFilterRules(IEnumerable<SmartFilterRule> rules)
        {
            Rules.AddRange(rules);
        }

        public void SetRules(IEnumerable<SmartFilterRule> rules)
        {
            Rules = new List<SmartFilterRule>(rules);
        }

        public override string ToString() => Name;
    }
}
