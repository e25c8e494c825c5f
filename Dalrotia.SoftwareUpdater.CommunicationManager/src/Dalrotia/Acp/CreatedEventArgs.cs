/*
 * Carries the stored item, its id and its type name to Created listeners.
 */
using System;

namespace Dalrotia.Acp
{
    public class CreatedEventArgs<T> : EventArgs
    {
        public CreatedEventArgs(T createdResource, string id, string type)
        {
            CreatedResource = createdResource;
            Id = id;
            Type = type;
        }

        public T CreatedResource { get; }
        public string Id { get; }
        public string Type { get; }
    }
}
