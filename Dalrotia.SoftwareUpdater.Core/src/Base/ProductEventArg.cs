/*
 * Event data about a product and a job. The job type and change state are stored as integers with
 * enum views over them, and setting Product also sets UniqueId.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Products;
using System;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class ProductEventArg : EventArgs
    {
        private Product product;

        public EJobType Type
        {
            // Casts without checking, so a TypeValue that names no EJobType member comes back as
            // an unnamed enum value; ChangeState works the same way.
            get { return (EJobType)TypeValue; }
            set
            {
                TypeValue = (int)value;
            }
        }
        public int TypeValue { get; set; }
        public Product Product
        {
            get
            {
                return product;
            }
            set
            {
                product = value;
                // A null product sets UniqueId to the empty string. UniqueId can still be
                // overwritten afterwards, and NewProduct never affects it.
                UniqueId = product != null ? product.UniqueId : string.Empty;
            }
        }
        public ProductInstallInfo InstallInfo { get; set; }
        public string UniqueId { get; set; }
        public Product NewProduct { get; set; }
        public EProductChangeState ChangeState
        {
            get { return (EProductChangeState)ChangeStateValue; }
            set
            {
                ChangeStateValue = (int)value;
            }
        }
        public int ChangeStateValue { get; set; }
        public string Error { get; set; }
        public int ErrorCode { get; set; }
    }
}
