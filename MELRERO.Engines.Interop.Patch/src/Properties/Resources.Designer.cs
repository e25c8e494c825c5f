namespace MELRERO.Engines.Interop.Patch.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ST.Engines.Interop.Patch.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Canceling the scan failed..
        /// </summary>
        internal static string CouldNotCancelScan {
            get {
                return ResourceManager.GetString("CouldNotCancelScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating instance of the scanner failed, may be missing registration..
        /// </summary>
        internal static string CouldNotCreateScanner {
            get {
                return ResourceManager.GetString("CouldNotCreateScanner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initialization of the scanner failed..
        /// </summary>
        internal static string CouldNotInitializeScanner {
            get {
                return ResourceManager.GetString("CouldNotInitializeScanner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not scan remote machines - {0}.
        /// </summary>
        internal static string ScanFailed {
            get {
                return ResourceManager.GetString("ScanFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scanner is not initialized..
        /// </summary>
        internal static string ScannerNotInitialized {
            get {
                return ResourceManager.GetString("ScannerNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The credentials weren&apos;t provided - aborting..
        /// </summary>
        internal static string ServerCredentialNull {
            get {
                return ResourceManager.GetString("ServerCredentialNull", resourceCulture);
            }
        }
    }
}
