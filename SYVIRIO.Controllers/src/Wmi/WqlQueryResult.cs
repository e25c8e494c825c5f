using Microsoft.ConfigurationManagement.ManagementProvider;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// One instance returned by a WQL query.
    /// </summary>
    public sealed class WqlQueryResult
    {
        private readonly IResultObject _resultObject;

        internal WqlQueryResult(IResultObject resultObject)
        {
            _resultObject = resultObject;
        }

        public object GetPropertyValue(string propertyName)
        {
            return _resultObject[propertyName].ObjectValue;
        }

        /// <summary>
        /// A value of a site control item's embedded property (its Value, or its string Value1); null when the item
        /// has no such property.
        /// </summary>
        public object GetEmbeddedPropertyValue(string propertyName, ConfigItemPropertyType propertyType)
        {
            return _resultObject.EmbeddedProperties.TryGetValue(propertyName, out IResultObject property)
                ? property[propertyType == ConfigItemPropertyType.String ? "Value1" : "Value"].ObjectValue
                : null;
        }
    }
}
