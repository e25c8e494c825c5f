// Stand-in for the usage-analytics client (events sent to an analytics service). No analytics
// service is reached from here: an event is written to the log, and only when the user allowed
// tracking (ProductSettings MixPanelTracking = "1").
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public class Tracker
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static Tracker Instance { get; } = new Tracker();

        public Task SendEventAsync(EventType eventType, Dictionary<string, object> properties = null)
        {
            return Task.Run(() =>
            {
                if (!NlogExtensions.ReportErrorsToMixPanel())
                {
                    return;
                }
                var text = properties == null ? string.Empty : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
                Logger.Debug("Tracked event {0}: {1}", eventType, text);
            });
        }
    }
}
