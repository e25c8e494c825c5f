/*
 * One resource as it travels: id, type name, attributes and optional named links.
 */
using System.Collections.Generic;

namespace Dalrotia.Acp.Messages.JsonApi
{
    public class Resource<T>
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public T Attributes { get; set; }
        public Dictionary<string, Relationship> Relationships { get; set; }

        /// <summary>
        /// Creates the dictionary on first use; a name that is already present is replaced.
        /// </summary>
        public void AddRelationship(string name, Relationship relationship)
        {
            (Relationships = Relationships ?? new Dictionary<string, Relationship>())[name] = relationship;
        }
    }
}
