/*
 * Exercises SccmCommands against WMI objects seeded through WqlQuery. One test creates and fills
 * an update group, stores a deployment profile, uses it for a deployment and then deletes it;
 * another removes updates from groups and deployments. DeploymentSchedules then turns deployments
 * and automatic deployment rules into calendar appointments. Each test uses a connection with its
 * own server name from Connect, and the commands come from the shared factory field, which
 * PopulateScheduledDeployments also takes.
 */
using System;
using System.Linq;
using SYVIRIO.Controllers.DeploymentSchedule;
using SYVIRIO.Controllers.Wmi;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// Software update groups, deployment profiles and deployments on the site-server stand-in, as the deployment
    /// dialog makes them and the calendar reads them back.
    /// </summary>
    public class SoftwareUpdateGroupTests
    {
        /// <summary>
        /// PopulateScheduledDeployments is given this same factory, so the calendar reads through
        /// commands made the same way as the test's.
        /// </summary>
        private readonly ISccmCommandsFactory _factory = new SccmCommandsFactory();

        [Fact]
        public void UpdateGroupAndDeploymentAreCreatedAndReadBack()
        {
            var connection = Connect("deploy.site.local");
            var updateId = Guid.NewGuid();
            using (var query = new WqlQuery(connection.ServerName))
            {
                // FindSmsRevisionNumber reads this revision number back later, and the appointment
                // description is expected to mention the collection's name.
                Put(query, "SMS_SoftwareUpdate", ("CI_UniqueID", updateId.ToString()), ("RevisionNumber", 3u));
                Put(query, "SMS_Collection", ("CollectionID", "ST100010"), ("Name", "Workstations"), ("CollectionType", 2));
            }

            var available = new DateTime(2026, 3, 1, 8, 30, 0);
            using (var commands = _factory.CreateSccmCommands(connection))
            {
                var group = commands.CreateSoftwareUpdateGroup("Monthly", "Third-party updates", null);
                // Only ids that match a seeded software update are added and returned; the second,
                // freshly generated Guid matches nothing, so the result holds the seeded update
                // alone.
                Assert.Equal(new[] { updateId }, commands.AddToSoftwareUpdateGroup(group.GroupId, group.Name, new[] { updateId, Guid.NewGuid() }));
                // The lookup by a lower-case name still finds the group, and IdAndName joins id
                // and stored name with a comma, for example id 5 and Monthly give "5,Monthly".
                Assert.Equal(group.GroupId + ",Monthly", commands.FindSoftwareUpdateGroup("monthly").IdAndName);
                // These SMS ids of the group's members become the deployment's update list below
                // and are compared with what the assignment stores.
                var smsIds = commands.FindSoftwareUpdatesInGroup((int)group.GroupId);
                Assert.Equal(3u, commands.FindSmsRevisionNumber(updateId));

                var profile = new DeploymentProfile(Guid.Empty, "Pilot", "Required, all notifications", null, DateTime.UtcNow);
                // Each listed flag is given an explicit xsd:boolean false, and the numeric
                // settings below xsd:int 0, so every listed property has a typed value before the
                // profile is stored.
                foreach (var flag in new[] { DeploymentProfile.AlertOnFailure, DeploymentProfile.DisableAlert, DeploymentProfile.InstallOutsideOfServiceWindows,
                    DeploymentProfile.RebootOutsideOfServiceWindows, DeploymentProfile.UseUtc, DeploymentProfile.WakeOnLan, DeploymentProfile.DeploymentOptions,
                    DeploymentProfile.DeploymentOptionsDefault, DeploymentProfile.DownloadFromMicrosoft, DeploymentProfile.AllowMetered })
                {
                    profile.SetProperty(flag, "xsd:boolean", "false");
                }

                foreach (var number in new[] { DeploymentProfile.DeploymentType, DeploymentProfile.Notifications, DeploymentProfile.SuppressReboot })
                {
                    profile.SetProperty(number, "xsd:int", "0");
                }

                profile.SetProperty(DeploymentProfile.CollectionId, "xsd:string", "ST100010");
                commands.AddOrUpdateDeploymentProfile(profile);
                // Single asserts that exactly one profile was stored; the copy read back, not the
                // local object, is used for the deployment and the deletion.
                var stored = commands.FindDeploymentProfiles().Single();
                Assert.Equal(("Pilot", "ST100010"), (stored.Name, stored.GetProperty(DeploymentProfile.CollectionId)));

                // The appointment is later expected to start at the first of the two times; the
                // second lies seven days after it.
                var options = new DeploymentOptions("Monthly deployment", "March", "ST100001", stored, (int)group.GroupId,
                    smsIds.Select(id => (int)id).ToArray(), available, available.AddDays(7), false, true);
                Assert.True(commands.AddDeploymentAssignment(options));
                // The stored assignment keeps the group's update ids in the same order.
                Assert.Equal(smsIds, commands.FindAllDeploymentAssignments().Single().AssignedUpdates);

                commands.DeleteDeploymentProfile(stored);
                Assert.Empty(commands.FindDeploymentProfiles());
            }

            // This runs after the commands are disposed; the single appointment takes the
            // deployment's name as subject and its first time as start, and names the collection
            // in its description.
            var appointment = DeploymentSchedules.PopulateScheduledDeployments(_factory, connection).Single();
            Assert.Equal(("Monthly deployment", available), (appointment.Subject, appointment.Start));
            Assert.Contains("Workstations", appointment.Description);
        }

        [Fact]
        public void UpdatesLeaveTheirGroupsAndDeployments()
        {
            var connection = Connect("remove.site.local");
            using (var commands = _factory.CreateSccmCommands(connection))
            {
                // The group is created with members 7 and 8 directly; adding to the id one past
                // it, where no group exists, adds nothing and returns an empty list.
                var group = commands.CreateSoftwareUpdateGroup("Old", string.Empty, new[] { 7, 8 });
                Assert.Empty(commands.AddToSoftwareUpdateGroup(group.GroupId + 1, "Missing", new uint[] { 9 }));

                // Only group id and SMS id 7 are used for removal here, which leaves 8 as the
                // group's one member.
                var inGroups = new[] { new SoftwareUpdate(group.GroupId, 7, Guid.NewGuid()) };
                commands.RemoveFromSoftwareUpdateGroups(inGroups);
                Assert.Equal(new uint[] { 8 }, commands.FindSoftwareUpdatesInGroup((int)group.GroupId));

                using (var query = new WqlQuery(connection.ServerName))
                {
                    // Both deployments hold update 8, but only the first also holds 7.
                    Put(query, "SMS_UpdatesAssignment", ("AssignmentName", "Both"), ("AssignedCIs", new uint[] { 7, 8 }));
                    Put(query, "SMS_UpdatesAssignment", ("AssignmentName", "Only 8"), ("AssignedCIs", new uint[] { 8 }));
                }

                // Removing 8 empties the second deployment, which then disappears, while the first
                // keeps only 7.
                commands.RemoveUpdatesFromDeployments(commands.FindAllDeploymentAssignments(), new uint[] { 8 });
                var left = commands.FindAllDeploymentAssignments().Single();
                Assert.Equal("Both", left.Name);
                Assert.Equal(new uint[] { 7 }, left.AssignedUpdates);
            }
        }

        /// <summary>
        /// Automatic deployment rules in the calendar: one every three months on the day after the last Tuesday
        /// (from 5 January 2026, 22:00, for an hour), and one with no schedule, shown once at its last run.
        /// </summary>
        [Fact]
        public void AutomaticDeploymentsAreShownAtTheirDates()
        {
            var connection = Connect("rules.site.local");
            using (var query = new WqlQuery(connection.ServerName))
            {
                // The schedule string is stored as it stands for the calendar to read; the second
                // rule has an empty schedule and a last run time in WMI datetime form.
                Put(query, "SMS_AutoDeployment", ("Name", "Quarterly"), ("Schedule", "02C51E0008333040"), ("AutoDeploymentEnabled", true));
                Put(query, "SMS_AutoDeployment", ("Name", "Once"), ("Schedule", string.Empty), ("LastRunTime", "20260302093000.000000+000"), ("AutoDeploymentEnabled", true));
            }

            var appointments = DeploymentSchedules.PopulateScheduledDeployments(_factory, connection);

            var quarterly = appointments.Where(item => item.Subject == "Quarterly").ToArray();
            // Only the first three occurrences are compared, each three months after the one
            // before at the same hour; every occurrence generated is checked to last one hour.
            Assert.Equal(new[] { new DateTime(2026, 1, 28, 22, 0, 0), new DateTime(2026, 4, 29, 22, 0, 0), new DateTime(2026, 7, 29, 22, 0, 0) },
                quarterly.Take(3).Select(item => item.Start));
            Assert.All(quarterly, item => Assert.Equal(TimeSpan.FromHours(1), item.End - item.Start));
            var once = appointments.Single(item => item.Subject == "Once");
            // A rule without a schedule gives a zero-length appointment whose start and end both
            // equal the clock time of its last run.
            Assert.Equal((new DateTime(2026, 3, 2, 9, 30, 0), new DateTime(2026, 3, 2, 9, 30, 0)), (once.Start, once.End));
        }

        /// <summary>
        /// Gives each test a connection set to its own server name, so one test's seeded instances
        /// stay out of another's reads.
        /// </summary>
        private static ISccmConnection Connect(string serverName)
        {
            var connection = new SccmConnectionFactory().GetSccmConnection();
            connection.SetSiteAndServer(serverName);
            return connection;
        }

        /// <summary>
        /// Creates one instance of the class, sets each property as an object value and saves it
        /// with Put, as the helper in the site settings tests does.
        /// </summary>
        private static void Put(WqlQuery query, string objectClass, params (string name, object value)[] values)
        {
            var instance = query.Connection.CreateInstance(objectClass);
            foreach (var (name, value) in values)
            {
                instance[name].ObjectValue = value;
            }

            instance.Put();
        }
    }
}
