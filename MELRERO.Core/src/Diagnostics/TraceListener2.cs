/*
 * Funnels every TraceListener entry point into the single abstract TraceEventCore, so a subclass
 * implements only that method. The event overloads apply the listener's Filter and format the
 * message. The data overloads turn their objects into text and reuse the event path, so they are
 * filtered too. Write and WriteLine skip the filter and record a Verbose event with id 0 and an
 * empty source.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// A trace listener that turns every event, trace data and plain write into one
    /// <see cref="TraceEventData"/> and hands it to <see cref="TraceEventCore"/>.
    /// </summary>
    public abstract class TraceListener2 : TraceListener {
        protected TraceListener2() {
        }

        protected TraceListener2(string name)
            : base(name) {
        }

        /// <summary>
        /// Writes one trace event.
        /// </summary>
        protected internal abstract void TraceEventCore(TraceEventData eventData);

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null)) {
                return;
            }
            TraceEventCore(CreateEventData(eventCache, source, eventType, id, message));
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args) {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, format, args, null, null)) {
                return;
            }
            // With no args the format string passes through unchanged, so braces in it are not
            // parsed. Otherwise it is formatted in the invariant culture, so "{0} ms" with 5 gives
            // "5 ms".
            string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            TraceEventCore(CreateEventData(eventCache, source, eventType, id, message));
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data) {
            // A null object becomes an empty message. The call goes through the string TraceEvent
            // overload and therefore through its Filter check.
            TraceEvent(eventCache, source, eventType, id, data == null ? string.Empty : data.ToString());
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data) {
            // Items are joined with single spaces, so {1, "a"} gives "1 a". A null array becomes
            // an empty message.
            TraceEvent(eventCache, source, eventType, id, data == null ? string.Empty : string.Join(" ", data));
        }

        public override void Write(string message) {
            // Write does not hold text until a line ends; each call records an event of its own.
            WriteLine(message);
        }

        public override void WriteLine(string message) {
            TraceEventCore(CreateEventData(null, string.Empty, TraceEventType.Verbose, 0, message));
        }

        private static TraceEventData CreateEventData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) {
            // The cache's time is converted to local time to match the DateTime.Now used when
            // there is no cache. The thread id comes from the cache or from the current managed
            // thread, and a null message or source becomes an empty string.
            return new TraceEventData {
                _dateTime = eventCache != null ? eventCache.DateTime.ToLocalTime() : DateTime.Now,
                _eventType = eventType,
                _id = id,
                _message = message ?? string.Empty,
                _source = source ?? string.Empty,
                _treadId = eventCache != null ? eventCache.ThreadId : Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture)
            };
        }
    }
}
