using System.Diagnostics;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Provides a set of methods and properties that enable applications to trace the execution of code.
    /// </summary>
    public sealed class HierarchicalTraceSource : TraceSource {
        /// <summary>
        /// A set of supported attributes.
        /// </summary>
        private static readonly string[] _supportedAttributes = new[] {
            "inherit", "propagate"
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalTraceSource"/> class specifying the <paramref name="name"/> of the source.
        /// </summary>
        /// <param name="name">
        /// The name of the source.
        /// </param>
        public HierarchicalTraceSource(string name) 
            : this(name, SourceLevels.Off) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalTraceSource"/> class specifying the <paramref name="name"/> of the source and the default source levels
        /// at which tracing occurs, if configuration does not supply source levels.
        /// </summary>
        /// <param name="name">
        /// The name of the source.
        /// </param>
        /// <param name="defaultLevel">
        /// A bitwise combination of the enumeration values that specifies the default source levels at which tracing occurs.  
        /// </param>
        public HierarchicalTraceSource(string name, SourceLevels defaultLevel) : base(name, defaultLevel) {}

        /// <summary>
        /// Gets a value indicating whether the inheritance behaviour is at same level.
        /// </summary>
        /// <value>
        /// <c><see langword="true"/></c> if inheritance behaviour is at same level,
        /// <c><see langword="false"/></c> if inheritance behaviour is at lower level.
        /// </value>
        public bool Inherit {
            // A missing attribute defaults to true. Text that is not a boolean makes bool.Parse
            // throw FormatException on every read.
            get { return bool.Parse(Attributes[_supportedAttributes[0]] ?? "true"); }
        }

        /// <summary>
        /// Gets a value indicating whether the propagation behaviour is at upper level.
        /// </summary>
        /// <value>
        /// <c><see langword="true"/></c> if propagation behaviour is at upper level,
        /// <c><see langword="false"/></c> otherwise.
        /// </value>
        public bool Propagate {
            // A missing attribute defaults to false. Text that is not a boolean makes bool.Parse
            // throw FormatException.
            get { return bool.Parse(Attributes[_supportedAttributes[1]] ?? "false"); }
        }

        /// <summary>
        /// Gets the custom attributes supported by the trace source.
        /// </summary>
        /// <returns>A string array naming the custom attributes supported by the trace source, or <see langref="null"/> if there are no custom attributes.</returns> 
        protected override string[] GetSupportedAttributes() {
            // Only the names listed here are accepted as attributes of this source in
            // configuration.
            return _supportedAttributes;
        }
    }
}
