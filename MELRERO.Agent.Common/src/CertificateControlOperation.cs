namespace MELRERO.Agent.Common
{
    /// <summary>Lists the operations of a certificate control entry.</summary>
    public enum CertificateControlOperation
    {
        /// <summary>No operation.</summary>
        None = 0,
        /// <summary>Adds a certificate to a store.</summary>
        Add = 1,
        /// <summary>Removes a certificate, named by its thumbprint, from a store.</summary>
        Remove = 2,
    }
}
