using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Represents methods that encapsulate trace sources.
    /// </summary>
    internal static class TraceSourceManager {
        /// <summary>
        /// A set of <see cref="TraceSource"/> instances, one for each source that must be supported while tracing.
        /// </summary>
        private static readonly ConcurrentDictionary<string, HierarchicalTraceSource> _traceSources = new ConcurrentDictionary<string, HierarchicalTraceSource>();

        /// <summary>
        /// Gets the <see cref="TraceSource"/> with the inheritance behaviour configured to support hierarchies.
        /// </summary>
        /// <param name="sourceName">
        /// The name of the source to get.
        /// </param>
        /// <returns>
        /// The requested <see cref="TraceSource"/>.
        /// </returns>
        internal static HierarchicalTraceSource FindTraceSource(string sourceName) {
            // A null or empty name is rejected because resolution splits the name on dots.
            Argument.NotNullOrEmpty(sourceName, "sourceName");

            List<string> enumeratedSources = EnumerateTraceSources();
            string enumeratedSource = null;
            
            // An exact configured name wins over any dotted ancestor.
            if (enumeratedSources.Contains(sourceName)) {
                enumeratedSource = sourceName;
            }
            else {
                // Dotted segments are stripped from the right until a configured name matches,
                // e.g. "A.B.C" tries "A.B" and then "A".
                string tempSource = sourceName;
                int lastIndex = tempSource.LastIndexOf('.');
                while (lastIndex != -1) {
                    tempSource = tempSource.Remove(lastIndex);
                    if (enumeratedSources.Contains(tempSource)) {
                        enumeratedSource = tempSource;
                        break;
                    }
                    lastIndex = tempSource.LastIndexOf('.');
                }

                // If no ancestor is configured, the loop leaves the first segment, so "A.B.C"
                // resolves to a source named "A".
                if (enumeratedSource == null) {
                    enumeratedSource = tempSource;
                }
            }

            // One instance is cached per resolved name. Concurrent callers may each build one, but
            // only one is stored and returned.
            return _traceSources.GetOrAdd(enumeratedSource, traceSourceName => new HierarchicalTraceSource(traceSourceName));
        }

        /// <summary>
        /// Enumerates the names of the trace sources.
        /// </summary>
        /// <returns>
        /// An <see cref="List{T}"/> that contains the names of the trace sources.
        /// </returns>
        private static List<string> EnumerateTraceSources() {
            // The configuration section is read again on every lookup.
            var sources = new List<string>();

            // Since Microsoft deprecated the method, we need to take this convoluted roundabout way to get to the source names.
            var config = (ConfigurationSection)ConfigurationManager.GetSection("system.diagnostics");
            // The source names are read by reflection from the "Sources" and "Name" properties of
            // the system.diagnostics section.
            PropertyInfo propSources = config.GetType().GetProperty("Sources");
            foreach (ConfigurationElement source in (ConfigurationElementCollection)propSources.GetValue(config, null)) {
                propSources = source.GetType().GetProperty("Name");
                sources.Add((string)propSources.GetValue(source, null));
            }

            return sources;
        }
    }
}
