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
    }
}
