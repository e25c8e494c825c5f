using System;
using System.Diagnostics;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Represents the data of a trace event.
    /// </summary>
    [Serializable]
    public sealed class TraceEventData {
        /// <summary>
        /// The DateTime of the event.
        /// </summary>
        internal DateTime _dateTime;
        /// <summary>
        /// The type of the event.
        /// </summary>
        internal TraceEventType _eventType;
        /// <summary>
        /// The identifier of the event.
        /// </summary>
        internal int _id;
        /// <summary>
        /// The message of the event.
        /// </summary>
        internal string _message;
        /// <summary>
        /// The name of the source that generated the event.
        /// </summary>
        internal string _source;
        /// <summary>
        /// The identifier of the thread on which the event occurred.
        /// </summary>
        internal string _treadId;
        
        /// <summary>
        /// Gets the DateTime of the event.
        /// </summary>
        public DateTime DateTime {
            // The value is printed by the log listener with the round-trip "o" format, so its
            // DateTimeKind shows in the output.
            get { return _dateTime; }
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        public TraceEventType EventType {
            get { return _eventType; }
        }

        /// <summary>
        /// Gets the identifier of the event.
        /// </summary>
        public int Id {
            get { return _id; }
        }

        /// <summary>
        /// Gets the message of the event.
        /// </summary>
        public string Message {
            get { return _message; }
        }

        /// <summary>
        /// Gets the name of the source that generated the event.
        /// </summary>
        public string Source {
            get { return _source; }
        }

        /// <summary>
        /// Gets the identifier of the thread on which the event occurred.
        /// </summary>
        public string ThreadId {
            // This is a string. The file listener pads or truncates it to exactly four characters.
            get { return _treadId; }
        }
    }
}
