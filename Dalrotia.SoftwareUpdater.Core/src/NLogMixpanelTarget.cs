using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dalrotia.SoftwareUpdater.Core
{
    /// <summary>
    /// Registered with NLog under the name "MixpanelTarget".
    /// </summary>
    [Target("MixpanelTarget")]
    public sealed class NLogMixpanelTarget : TargetWithLayout
    {
        protected override void Write(LogEventInfo logEvent)
        {
            // use the exception message when no other message was specified by the developers
            if (String.IsNullOrEmpty(logEvent.Message) && logEvent.Exception != null)
            {
                logEvent.Message = logEvent.Exception.Message;
            }

            // Message may still be null here if the event had neither a message nor an exception.
            Dictionary<string, object> properties = new Dictionary<string, object>()
            {
                {"Error Message", logEvent.Message},
                {"Class Name", logEvent.LoggerName},
            };

            if (logEvent.Properties.ContainsKey("ProcessName"))
            {
                properties.Add("Process Name", logEvent.Properties["ProcessName"].ToString());
            }

            if (logEvent.Exception != null)
            {
                properties.Add("Exception Message", logEvent.Exception.Message);
                // Null when no frame belongs to a Dalrotia namespace. In that case "Method Name" is
                // left out.
                var fistDalrotiaNameSpaceFromStackTrace = GetFirstDalrotiaMethodNameFromStackTrace(logEvent.Exception);
                if (fistDalrotiaNameSpaceFromStackTrace != null)
                {
                    properties.Add("Method Name", fistDalrotiaNameSpaceFromStackTrace);
                }
                properties.Add("Stack Trace", logEvent.Exception.StackTrace);
            }

            // Fire and forget: the result is not awaited or checked.
            Tracker.Instance.SendEventAsync(EventType.Error, properties);

        }

        /// <summary>
        /// Frames run from the throwing method outward, so the first match is the innermost Dalrotia
        /// method. Matching is by substring, so any namespace containing "Dalrotia" counts.
        /// </summary>
        private string GetFirstDalrotiaMethodNameFromStackTrace(Exception ex)
        {
            StackTrace trace = new StackTrace(ex);
            var frames = trace.GetFrames();
            if (frames == null)
            {
                return null;
            }

            foreach (var frame in frames)
            {
                var method = frame.GetMethod();
                var type = method.ReflectedType;
                if (type != null && type.Namespace != null
                    && type.Namespace.Contains("Dalrotia")
                    && type != typeof(Lazy<>) )
                {
                    // For example "Dalrotia.SoftwareUpdater.Core.WinUpdate.IsWindowsUpdateEnabled".
                    return $"{type.Namespace}.{type.Name}.{method.Name}";
                }
            }
            return null;
        }
    }
}
