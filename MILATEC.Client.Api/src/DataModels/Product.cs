/*
 * Settable data holder describing a product: numeric id, names, version, description, type id and
 * enabled flag.
 */
using System;

namespace MILATEC.Client.Api.DataModels
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string BrandName { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public int TypeId { get; set; }
        public bool Enabled { get; set; }
    }
}
