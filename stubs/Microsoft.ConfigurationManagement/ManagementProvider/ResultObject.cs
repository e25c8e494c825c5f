// Stand-in for the site server SDK's result objects: an instance of a site class (or a list of them, as a query
// returns), whose properties are read and set by name; Put stores a new instance on its site.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public interface IResultObject : IEnumerable<IResultObject>, IDisposable
    {
        string ObjectClass { get; }

        ResultProperty this[string propertyName] { get; }

        void Put();
    }

    /// <summary>A property value as a query returns it.</summary>
    public interface IQueryPropertyItem
    {
        object ObjectValue { get; set; }
    }

    /// <summary>One property of an instance.</summary>
    public sealed class ResultProperty : IQueryPropertyItem
    {
        private readonly IDictionary<string, object> _values;
        private readonly string _name;

        internal ResultProperty(IDictionary<string, object> values, string name)
        {
            _values = values;
            _name = name;
        }

        public object ObjectValue
        {
            get => _values.TryGetValue(_name, out var value) ? value : null;
            set => _values[_name] = value;
        }

        public string StringValue { get => ObjectValue as string; set => ObjectValue = value; }

        public int IntegerValue { get => Convert.ToInt32(ObjectValue ?? 0); set => ObjectValue = value; }

        public bool BooleanValue { get => Convert.ToBoolean(ObjectValue ?? false); set => ObjectValue = value; }
    }

    internal sealed class ResultObject : IResultObject
    {
        private readonly SiteServer _site;
        private bool _stored;

        internal ResultObject(SiteServer site, string objectClass, IDictionary<string, object> values, bool stored)
        {
            _site = site;
            ObjectClass = objectClass;
            Values = values;
            _stored = stored;
        }

        internal IDictionary<string, object> Values { get; }

        public string ObjectClass { get; }

        public ResultProperty this[string propertyName] => new ResultProperty(Values, propertyName);

        public void Put()
        {
            if (!_stored)
            {
                _site.Store(ObjectClass, Values);
                _stored = true;
            }
        }

        public IEnumerator<IResultObject> GetEnumerator()
        {
            yield return this;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }

    internal sealed class ResultObjectList : IResultObject
    {
        private readonly IReadOnlyList<IResultObject> _items;

        internal ResultObjectList(IReadOnlyList<IResultObject> items)
        {
            _items = items;
        }

        public string ObjectClass => null;

        public ResultProperty this[string propertyName] => throw new SmsException("A query result list has no properties.");

        public void Put() => throw new SmsException("A query result list can't be stored.");

        public IEnumerator<IResultObject> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }
}
