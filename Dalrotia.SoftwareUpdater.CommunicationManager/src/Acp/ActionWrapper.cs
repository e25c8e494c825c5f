/*
 * Describes one quick action for ActionHandler: its text, its command, the id that keys its
 * callback, and Enabled, which defaults to true.
 */
using System;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Acp
{
    public class ActionWrapper
    {
        public Action<string> Action { get; set; }
        public string Id { get; set; }
        public string Text { get; set; }
        public string Command { get; set; }
        public bool Enabled { get; set; } = true;
    }
}
