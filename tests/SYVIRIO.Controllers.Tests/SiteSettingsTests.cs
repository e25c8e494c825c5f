/*
 * Seeds the site's WMI store with an administrator account, its role and the alert-notification
 * component's SMTP settings, then checks that SccmCommands reads the account, role and scope back
 * and that EmailHandler builds an SMTP client and sender from them. Every object is written
 * through a WqlQuery opened on the connection's server name, and that block is disposed before
 * SccmCommands is created on the same connection to read the objects.
 */
using SYVIRIO.Controllers.Emails;
using SYVIRIO.Controllers.Wmi;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// The site's accounts, roles and e-mail settings, as the configuration checker and the alerts read them.
    /// </summary>
    public class SiteSettingsTests
    {
        [Fact]
        public void AccountRoleScopeAndEmailClientAreReadFromTheSite()
        {
            var connection = new SccmConnectionFactory().GetSccmConnection();
            // This server name differs from those the other test classes use, so the instances
            // seeded here are kept apart from theirs.
            connection.SetSiteAndServer("settings.site.local");
            using (var query = new WqlQuery(connection.ServerName))
            {
                Put(query, "SMS_Admin", ("AdminID", 16777300L), ("LogonName", @"CONTOSO\o'neil"),
                    ("RoleNames", new[] { "Full Administrator" }), ("Categories", new[] { "SMS00ALL" }));
                Put(query, "SMS_Role", ("RoleID", "SMS0001R"), ("RoleName", "Full Administrator"));
                var component = query.Connection.CreateInstance("SMS_SCI_Component");
                component["ComponentName"].StringValue = "SMS_ALERT_NOTIFICATION";
                // Numeric settings go into each embedded property's Value as uint, and the
                // authentication method is stored as its enum's uint value; text settings below go
                // into Value1 instead.
                foreach (var (name, value) in new (string, object)[] { ("EnableSmtpSetting", 1u), ("Port", 25u), ("AuthenticationMethod", (uint)AuthenticationMethod.Take_the_From_address_account) })
                {
                    component.EmbeddedProperties[name] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                    component.EmbeddedProperties[name]["Value"].ObjectValue = value;
                }

                foreach (var (name, value) in new[] { ("ServerFqdn", "smtp.contoso.local"), ("SendFrom", "publisher@contoso.local") })
                {
                    component.EmbeddedProperties[name] = query.Connection.CreateEmbeddedObjectInstance("SMS_EmbeddedProperty");
                    component.EmbeddedProperties[name]["Value1"].StringValue = value;
                }

                component.Put();
            }

            using (var commands = new SccmCommands(connection))
            {
                // .Value unwraps the nullable id; for an unknown account, as the next line shows,
                // the lookup returns null rather than throwing.
                var adminId = commands.FindAccountId(@"CONTOSO\o'neil").Value;
                Assert.Null(commands.FindAccountId(@"CONTOSO\nobody"));
                // The expected role name comes from FindCulturedFullAdministratorRole rather than
                // a literal, and the test expects it to match the name in the seeded role list.
                Assert.True(commands.HasSpecifiedRole(adminId, commands.FindCulturedFullAdministratorRole()));
                Assert.False(commands.HasSpecifiedRole(adminId, "Read-only Analyst"));
                // The seeded category list holds only the all-scopes entry, which this check
                // expects to count as the scope of all.
                Assert.True(commands.HasSecurityScopeOfAll(adminId));

                // The host, port and sender come from the ServerFqdn, Port and SendFrom properties
                // seeded above; the client is disposed in its own using block.
                var (client, sender) = EmailHandler.GetEmailClient(commands);
                using (client)
                {
                    Assert.Equal(("smtp.contoso.local", 25, "publisher@contoso.local"), (client.Host, client.Port, sender));
                }
            }
        }

        /// <summary>
        /// Creates one instance of the given class, sets each named property as an object value,
        /// and saves it with Put; property names and value types must be the ones the readers look
        /// for.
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
