using System;

namespace Dalrotia.SoftwareUpdater.DiaryStats
{
    /// <summary>
    /// Tells the service of each new diary entry (the serialized DiaryEntryRaw), which hands it
    /// on to the UI. SendNotification off holds the notices back while many entries are written.
    /// </summary>
    public class InternalDiaryEventProxy
    {
        public static InternalDiaryEventProxy Instance { get; } = new InternalDiaryEventProxy();

        public bool SendNotification { get; set; } = true;

        public event EventHandler<string> NewEntryAdded;

        internal void OnNewEntryAdded(object sender, string serializedEntry)
        {
            if (SendNotification)
            {
                NewEntryAdded?.Invoke(sender, serializedEntry);
            }
        }
    }
}
