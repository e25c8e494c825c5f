/*
 * Settable data holder for one entitlement: its product, order details, quantity and consumed
 * quantity, validity window, and flags for enabled and perpetual.
 */
using System;

namespace MILATEC.Client.Api.DataModels
{
    public class Entitlement
    {
        public bool Enabled { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public int EntitlementGroupId { get; set; }
        public bool IsPerpetual { get; set; }
        public string LineNumber { get; set; }
        public string OrderId { get; set; }
        public int OrganizationId { get; set; }
        public Product Product { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Nothing here keeps QuantityConsumed at or below Quantity.
        /// </summary>
        public int QuantityConsumed { get; set; }
        public string Sku { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public int TypeId { get; set; }
    }
}
