namespace SYVIRIO.Activation
{
    /// <summary>
    /// Activation enumeration
    /// 
    /// Where in the licensing process are we?
    /// </summary>
    enum STActivationState
    {
        /// <summary>
        /// state has not been defined
        /// </summary>
        Undefined,
        
        /// <summary>
        /// trial license has been provided
        /// </summary>
        Trial,
        
        /// <summary>
        /// no active licenses have been identified
        /// </summary>
        ActivationRequired,
        
        /// <summary>
        /// one or more licenses has been identified as valid
        /// </summary>
        Valid,

        /// <summary>
        /// Expired and Error follow Valid, and all values are implicit ordinals, so inserting a
        /// member earlier renumbers them.
        /// </summary>
        Expired,
        
        Error
    }

    /// <summary>
    /// None is zero, so an unset STLicensingConnectionError reads as None, not as a failure.
    /// </summary>
    enum STLicensingConnectionError
    {
        None,

        Unknown,

        ConnectionTimeout
    }
}
