/*
 * Wraps the list of IdentifierDetails that ProductIdentifierDetails carries, one entry per
 * product.
 */
using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>The identifiers found.</summary>
    public class ProductIdentifierlist
    {
        public List<IdentifierDetails> Identifierdetails { get; set; }
    }
}
