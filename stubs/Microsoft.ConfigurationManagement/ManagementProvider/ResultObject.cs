// Stand-in for the site server SDK's result objects: an instance of a site class (or a list of them, as a query
// returns), whose properties are read and set by name; Put stores a new instance on its site (which gives it its key),
// Delete takes it off. A site control item's embedded properties are kept in its "Props".
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public interface IResultObject : IEnumerable<IResultObject>, IDisposable
    {
        string ObjectClass { get; }

        ResultProperty this[string propertyName] { get; }

        Dictionary<string, IResultObject> EmbeddedProperties { get; set; }

        void Put();

        void Delete();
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

        public Dictionary<string, IResultObject> EmbeddedProperties
        {
            get
            {
                if (!(Values.TryGetValue("Props", out var props) && props is Dictionary<string, IResultObject> embedded))
                {
                    Values["Props"] = embedded = new Dictionary<string, IResultObject>(StringComparer.OrdinalIgnoreCase);
                }

                return embedded;
            }
            set => Values["Props"] = value;
        }

        /// <summary>Stores a new instance; a stored one holds its changes already.</summary>
        public void Put()
        {
            // The SDK's Put writes the instance's current properties to the provider on each call.
            // Here a stored instance shares its dictionary with the site, so a changed property
            // holds at once and Put only stores an instance that is new.
            if (!_stored)
            {
                if (_site == null)
                {
                    throw new SmsException("An embedded object is put with the object that holds it.");
                }

                _site.Store(ObjectClass, Values);
                _stored = true;
            }
        }

        public void Delete()
        {
            if (_stored)
            {
                _site.Delete(ObjectClass, Values);
                _stored = false;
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

        public Dictionary<string, IResultObject> EmbeddedProperties
        {
            get => throw new SmsException("A query result list has no properties.");
            set => throw new SmsException("A query result list has no properties.");
        }

        public void Put() => throw new SmsException("A query result list can't be stored.");

        public void Delete() => throw new SmsException("A query result list can't be deleted.");

        public IEnumerator<IResultObject> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }
}
