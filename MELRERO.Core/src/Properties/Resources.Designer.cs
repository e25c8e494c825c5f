namespace MELRERO.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELRERO.Core.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value must be greater than zero..
        /// </summary>
        internal static string ArgumentMustBePositive {
            get {
                return ResourceManager.GetString("ArgumentMustBePositive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value must not be empty..
        /// </summary>
        internal static string ArgumentMustNotBeEmpty {
            get {
                return ResourceManager.GetString("ArgumentMustNotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value must not be negative..
        /// </summary>
        internal static string ArgumentMustNotBeNegative {
            get {
                return ResourceManager.GetString("ArgumentMustNotBeNegative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value must lie between {0} and {1}..
        /// </summary>
        internal static string ArgumentOutOfRange_2 {
            get {
                return ResourceManager.GetString("ArgumentOutOfRange_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to '{0}' and '{1}' must not both be empty..
        /// </summary>
        internal static string BothArgumentMustNotBeEmpty_2 {
            get {
                return ResourceManager.GetString("BothArgumentMustNotBeEmpty_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The URI '{0}' is already registered with another validation callback or parameter..
        /// </summary>
        internal static string CannotRegisterUriForValidation_1 {
            get {
                return ResourceManager.GetString("CannotRegisterUriForValidation_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration holds the unknown token '{0}'..
        /// </summary>
        internal static string ConfigurationUnknownToken_1 {
            get {
                return ResourceManager.GetString("ConfigurationUnknownToken_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}% complete.
        /// </summary>
        internal static string ConsoleUIPercentComplete {
            get {
                return ResourceManager.GetString("ConsoleUIPercentComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hash algorithm is not supported..
        /// </summary>
        internal static string HashAlgorithmNotSupported {
            get {
                return ResourceManager.GetString("HashAlgorithmNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The IP address '{0}' cannot be incremented any further..
        /// </summary>
        internal static string IPAddressOverflow_1 {
            get {
                return ResourceManager.GetString("IPAddressOverflow_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The first address of the range must not be greater than the last, and both must be of one address family..
        /// </summary>
        internal static string IPRangeInvalidBounds {
            get {
                return ResourceManager.GetString("IPRangeInvalidBounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The IP range is not in a valid format..
        /// </summary>
        internal static string IPRangeInvalidFormat {
            get {
                return ResourceManager.GetString("IPRangeInvalidFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The prefix length is out of range for the address family..
        /// </summary>
        internal static string IPRangeInvalidPrefixLength {
            get {
                return ResourceManager.GetString("IPRangeInvalidPrefixLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The address has bits set beyond the prefix length..
        /// </summary>
        internal static string IPRangePrefixMismatch {
            get {
                return ResourceManager.GetString("IPRangePrefixMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IPv6 addresses cannot be incremented..
        /// </summary>
        internal static string IPv6NoIncrement {
            get {
                return ResourceManager.GetString("IPv6NoIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate holds no subject key identifier extension..
        /// </summary>
        internal static string KeyIdentifierExtensionNotPresent {
            get {
                return ResourceManager.GetString("KeyIdentifierExtensionNotPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate must have a private key..
        /// </summary>
        internal static string MustHavePrivateKey {
            get {
                return ResourceManager.GetString("MustHavePrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The extension with OID '{0}' is not a {1}..
        /// </summary>
        internal static string OidExtensionMismatch_2 {
            get {
                return ResourceManager.GetString("OidExtensionMismatch_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The crypto provider '{0}' is not supported..
        /// </summary>
        internal static string UnsupportedCryptoProvider_1 {
            get {
                return ResourceManager.GetString("UnsupportedCryptoProvider_1", resourceCulture);
            }
        }
    }
}
