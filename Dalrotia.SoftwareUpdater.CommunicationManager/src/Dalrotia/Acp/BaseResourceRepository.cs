/*
 * Keeps items of one resource type in a locked dictionary by id. Create stores a posted resource
 * and then raises Created. GetAll wraps each stored item back into a Resource carrying the type's
 * wire name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrotia.Acp.Extensions;
using Dalrotia.Acp.Messages.JsonApi;

namespace Dalrotia.Acp
{
    /// <summary>Resources of one type kept by id; raises Created when a client posts one.</summary>
    public abstract class BaseResourceRepository<T> where T : class
    {
        private readonly Dictionary<string, T> items = new Dictionary<string, T>();

        public event EventHandler<CreatedEventArgs<T>> Created;

        public virtual Resource<T> Create(Resource<T> resource)
        {
            // A posted resource with an id that already exists overwrites that item, and Created
            // is still raised.
            Add(resource.Id, resource.Attributes);
            OnCreated(new CreatedEventArgs<T>(resource.Attributes, resource.Id, resource.Type));
            return resource;
        }

        public void Add(string id, T item)
        {
            lock (items)
            {
                // Last write wins for an id; Add and UpdateResource behave the same way.
                items[id] = item;
            }
        }

        public void UpdateResource(string id, T item) => Add(id, item);

        public void DeleteAll(string filter)
        {
            lock (items)
            {
                // Matches ids by substring: "quick" removes "quick-1" and "myquick". A null filter
                // becomes the empty string, which every id contains, so everything is removed.
                // ToList takes a snapshot first, because removing entries while enumerating Keys
                // would throw.
                foreach (string id in items.Keys.Where(k => k.Contains(filter ?? string.Empty)).ToList())
                {
                    items.Remove(id);
                }
            }
        }

        public IList<Resource<T>> GetAll()
        {
            lock (items)
            {
                // New Resource wrappers around the stored item objects, for example Type
                // "app-status" for AppStatus; there are no relationships.
                return items.Select(i => new Resource<T> { Id = i.Key, Type = typeof(T).GetAcpTypeName(), Attributes = i.Value }).ToList();
            }
        }

        /// <summary>
        /// Runs outside the items lock.
        /// </summary>
        protected void OnCreated(CreatedEventArgs<T> args) => Created?.Invoke(this, args);
    }
}
