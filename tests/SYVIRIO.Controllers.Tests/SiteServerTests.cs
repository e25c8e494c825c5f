/*
 * Raises two status messages through StatusMessage.CreateSingleMessage on one site connection and
 * reads them back with WQL queries against that server. Both must arrive in the order raised with
 * their severities. The first keeps its text and attribute IDs, and exactly one SMS_Query named
 * after the component must exist.
 */
using System.Collections.Generic;
using System.Linq;
using SYVIRIO.Controllers.StatusMessaging;
using SYVIRIO.Controllers.Wmi;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class SiteServerTests
    {
        [Fact]
        public void StatusMessageIsRaisedOnTheSiteWithItsQuery()
        {
            var connection = new SccmConnectionFactory().GetSccmConnection();
            connection.SetSiteAndServer("statusmessages.site.local");

            // The dictionary key is expected back as the message's AttrIDs; the second message
            // passes null and carries no attributes.
            StatusMessage.CreateSingleMessage(MessageSeverity.Warning, MessageType.Milestone, "Published 2 updates",
                new Dictionary<int, object> { [400] = "group" }, connection);
            StatusMessage.CreateSingleMessage(MessageSeverity.Error, MessageType.Detail, "Failed", null, connection);

            using (var query = new WqlQuery(connection.ServerName))
            {
                var messages = query.RunQuery($"SELECT * FROM SMS_StatusMessage WHERE Component = \"{StatusMessage.ComponentName}\"");
                Assert.Equal(new[] { "Warning", "Error" }, messages.Select(m => (string)m.GetPropertyValue("Severity")));
                Assert.Equal("Published 2 updates", messages[0].GetPropertyValue("MessageText"));
                Assert.Equal(new[] { 400 }, (int[])messages[0].GetPropertyValue("AttrIDs"));
                // Single requires exactly one query with the component's name after two messages
                // were raised.
                Assert.Single(query.RunQuery($"SELECT QueryID FROM SMS_Query WHERE Name = \"{StatusMessage.ComponentName}\""));
            }
        }
    }
}
