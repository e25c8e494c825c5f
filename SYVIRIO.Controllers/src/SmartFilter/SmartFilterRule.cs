using System;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// One criterion of a smart filter: a field of the filtered items, an operator and the text to
    /// compare with. In a composite filter the field names the nested filter and the text its
    /// <see cref="SmartFilter.CompositeType"/>.
    /// </summary>
    public sealed class SmartFilterRule : IEquatable<SmartFilterRule>
    {
        public SmartFilterRule()
        {
        }

        public SmartFilterRule(string field, SearchOperator searchOperator, string searchText)
        {
            Field = field;
            SearchOperator = searchOperator;
            SearchText = searchText;
        }

        public string Field { get; set; }

        public SearchOperator SearchOperator { get; set; }

        public string SearchText { get; set; }

        [XmlIgnore]
        public string NestedFilterName
        {
            get => Field;
            set => Field = value;
        }

        /// <summary>
        /// How a composite filter combines the nested filter's result; None when the text names no type.
        /// </summary>
        [XmlIgnore]
        public CompositeType CompositeType =>
            Enum.TryParse(SearchText, true, out CompositeType compositeType) ? compositeType : CompositeType.None;

        public bool Equals(SmartFilterRule other) =>
            other != null
            && string.Equals(Field, other.Field, StringComparison.Ordinal)
            && SearchOperator == other.SearchOperator
            && string.Equals(SearchText, other.SearchText, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as SmartFilterRule);

        public override int GetHashCode() => (Field ?? string.Empty).GetHashCode() ^ (int)SearchOperator ^ (SearchText ?? string.Empty).GetHashCode();
    }
}
