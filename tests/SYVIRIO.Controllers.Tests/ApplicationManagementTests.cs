/*
 * Runs application import and the Graph connection against small HTTP listeners on this machine.
 * Serve answers every request with one fixed byte array, whether an installer or a JSON body, at a
 * port from FreePort. Digest turns the installer bytes into the value that each application XML
 * must carry before its download is accepted. One import test points the database settings at a
 * port where nothing listens and expects the job to stop after the download. The other import test
 * uses a test database and expects the application to reach the site. The Graph tests check a
 * refused sign-in and group lookup by name.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core.Security;
using Microsoft.Graph;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Tests;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class ApplicationManagementTests
    {
        /// <summary>
        /// The import downloads and checks the installer, then reconciles with the database, which
        /// is not here (the connection points at a closed port of this machine): the job stops there
        /// and reports it, as the publisher reports a database failure.
        /// </summary>
        [Fact]
        public async Task ApplicationImportRunsUpToTheDatabase()
        {
            // A unique content folder per run, deleted in finally, so downloads from earlier runs
            // cannot satisfy the file check.
            var content = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "apps-" + Guid.NewGuid().ToString("N"))).FullName;
            var installer = Encoding.ASCII.GetBytes("MZ tool setup");
            // The settings file is changed for real by the commit below. Its text is kept so
            // finally can put it back, or delete the file if none existed (backup is null).
            var database = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            var backup = File.Exists(database.FilePath) ? File.ReadAllText(database.FilePath) : null;
            using (var server = new HttpListener())
            {
                var port = Serve(server, installer);
                try
                {
                    // The data source is a loopback port found free and released, so the
                    // connection fails. The two-second timeout keeps the wait before the expected
                    // exception short.
                    database.SetConnectionStringSettings(new SqlConnectionStringBuilder { DataSource = "127.0.0.1," + FreePort(), InitialCatalog = "Shared", IntegratedSecurity = true, ConnectTimeout = 2 });
                    database.CommitConnectionStringSettings();
                    string digest = Digest(installer);
                    // The Digest attribute and the Url come from the bytes and port being served,
                    // so the download can be fetched and checked. A fresh Id keeps each run's
                    // content path apart.
                    var xml = $@"<Application Id=""{Guid.NewGuid()}"" Title=""Tool"" Version=""2.0"" Language=""en-US"" Vendor=""Acme"">
  <DownloadUrls><DownloadUrl Name=""Tool x64"" Id=""1"" Filename=""setup.exe"" Digest=""{digest}"" Architectures=""x64"" Url=""http://127.0.0.1:{port}/setup.exe"" /></DownloadUrls>
  <RequirementReferences />
  <DeploymentType><Title>Tool x64</Title><InstallAction><Args><Arg Name=""ExecutionContext"">System</Arg></Args></InstallAction>
    <DetectionMethod>Script</DetectionMethod><DetectionScript Language=""PowerShell"">Test-Path C:\Tool</DetectionScript>
    <InstallCommandLine>setup.exe /quiet</InstallCommandLine><UninstallSetting>SameAsInstall</UninstallSetting>
    <UninstallCommandLine>setup.exe /uninstall</UninstallCommandLine><ExitCodes><ExitCode Code=""0"" Class=""Success"" /></ExitCodes></DeploymentType>
</Application>";
                    var application = await ApplicationData.ParseApplicationAsync(System.Xml.XmlReader.Create(new StringReader(xml)));
                    application.ContentFolder = content;

                    using (var controller = new ApplicationController("apps.site.local", null))
                    {
                        // A database framework exception is the expected end of the job, because
                        // the database step comes after the download.
                        await Assert.ThrowsAsync<DatabaseFrameworkException>(() =>
                            controller.ImportApplicationsAsync(new[] { application }, AssignmentOption.None, null, false, CancellationToken.None));
                    }

                    // Content is laid out as folder, then application id in "D" form, then
                    // deployment type name, then file name. The file being present shows the
                    // download finished before the failure.
                    var downloaded = Path.Combine(content, application.ApplicationId.ToString("D"), "Tool x64", "setup.exe");
                    Assert.Equal(installer, File.ReadAllBytes(downloaded));
                }
                finally
                {
                    // Stopping the listener ends the serving loop in Serve, whose condition is
                    // IsListening.
                    server.Stop();
                    if (backup == null)
                        File.Delete(database.FilePath);
                    else
                        File.WriteAllText(database.FilePath, backup);
                    Directory.Delete(content, true);
                }
            }
        }

        // Serves the installer at a free port of this machine, and returns the port.
        private static int Serve(HttpListener server, byte[] installer)
        {
            // Every request gets the same bytes whatever its path, so one server serves both
            // installers and the Graph JSON. ContentLength64 is set before the body is written.
            var port = FreePort();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    context.Response.ContentLength64 = installer.Length;
                    await context.Response.OutputStream.WriteAsync(installer, 0, installer.Length);
                    context.Response.Close();
                }
            });
            return port;
        }

        private static string Digest(byte[] installer)
        {
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                // A SHA-1 hash is 20 bytes, which Base64 turns into 28 characters: 7 groups of 4,
                // with one pad character.
                return Convert.ToBase64String(sha1.ComputeHash(installer));
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. Stopping the probe releases it, so the
            // caller can bind it or leave it unbound.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// With the database there, the import goes on into the site: a deployment type in the ordinary Normal
        /// interaction mode, whose exit codes follow the uninstall setting, is created on the site stand-in.
        /// </summary>
        [Fact]
        public async Task ApplicationIsImportedIntoTheSite()
        {
            var content = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "apps-" + Guid.NewGuid().ToString("N"))).FullName;
            var installer = Encoding.ASCII.GetBytes("MZ viewer setup");
            using (new TestDatabase())
            using (var server = new HttpListener())
            {
                var port = Serve(server, installer);
                try
                {
                    string digest = Digest(installer);
                    var xml = $@"<Application Id=""{Guid.NewGuid()}"" Title=""Viewer"" Version=""3.1"" Language=""en-US"" Vendor=""Acme"">
  <DownloadUrls><DownloadUrl Name=""Viewer x64"" Id=""1"" Filename=""setup.exe"" Digest=""{digest}"" Architectures=""x64"" Url=""http://127.0.0.1:{port}/setup.exe"" /></DownloadUrls>
  <RequirementReferences />
  <DeploymentType><Title>Viewer x64</Title><InstallAction><Args><Arg Name=""UserInteractionMode"">Normal</Arg></Args></InstallAction>
    <DetectionMethod>Script</DetectionMethod><DetectionScript Language=""PowerShell"" RunAs32Bit=""true"">Test-Path C:\Viewer</DetectionScript>
    <InstallCommandLine>setup.exe /quiet</InstallCommandLine><UninstallCommandLine>setup.exe /uninstall</UninstallCommandLine>
    <UninstallSetting>SameAsInstall</UninstallSetting><ExitCodes><ExitCode Code=""0"" Class=""Success"" /></ExitCodes></DeploymentType>
</Application>";
                    var application = await ApplicationData.ParseApplicationAsync(System.Xml.XmlReader.Create(new StringReader(xml)));
                    application.ContentFolder = content;

                    using (var controller = new ApplicationController("import.site.local", null))
                    {
                        // With the test database present, the same kind of import returns Success
                        // instead of throwing.
                        Assert.Equal(ReturnCode.Success,
                            await controller.ImportApplicationsAsync(new[] { application }, AssignmentOption.None, null, false, CancellationToken.None));
                    }

                    Assert.Equal(ImportStatus.SuccessConfigManager, application.Status);
                    // The imported version is the Version attribute of the XML above, 3.1.
                    Assert.Equal("3.1", application.SccmImportedVersion);
                }
                finally
                {
                    server.Stop();
                    Directory.Delete(content, true);
                }
            }
        }

        [Fact]
        public async Task IntuneSignInIsRefusedAndReported()
        {
            var dataFiles = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "apps-" + Guid.NewGuid().ToString("N"))).FullName;
            // DataFilesLocation is static, so the previous value is kept and restored in finally.
            var previous = PropertiesController.DataFilesLocation;
            PropertiesController.DataFilesLocation = dataFiles;
            try
            {
                // The Graph API address is a loopback port, and the {0}, {1} and {2} placeholders
                // are filled in by the caller. &amp; is the escaped form needed inside XML text.
                File.WriteAllText(Path.Combine(dataFiles, "GraphPaths.xml"),
                    "<GraphPaths><GraphApiUrl>http://127.0.0.1:9/beta</GraphApiUrl><ApplicationAssignmentPath_1>{0}/assignments</ApplicationAssignmentPath_1>" +
                    "<CommitFilePath_1>{0}/commit</CommitFilePath_1><ContentVersionsCollectionPath_1>{0}/contentVersions</ContentVersionsCollectionPath_1>" +
                    "<FilesCollectionPath_2>{0}/contentVersions/{1}/files</FilesCollectionPath_2><FinalizeUploadPath_1>{0}&amp;comp=blocklist</FinalizeUploadPath_1>" +
                    "<RenewFilePath_1>{0}/renewUpload</RenewFilePath_1><SpecificFilePath_3>{0}/contentVersions/{1}/files/{2}</SpecificFilePath_3>" +
                    "<StorageChunkPath_2>{0}&amp;comp=block&amp;blockid={1}</StorageChunkPath_2></GraphPaths>");
                // With runDisconnected true, the commands come from the file just written, as the
                // assertion on ApplicationAssignmentPath_1 shows.
                var commands = await GraphCommandsUpdater.UpdateCommandsAsync(runDisconnected: true);
                Assert.Equal("{0}/assignments", commands.ApplicationAssignmentPath_1);

                var connection = AzureConnection.Connect(Guid.NewGuid().ToString(), SecureData.FromByteArray(Encoding.Unicode.GetBytes("secret")), "tenant.example", commands);

                var refused = await Assert.ThrowsAsync<AzureConnectionException>(() => connection.GetGroupsAsync());
                // The refusal surfaces as an AzureConnectionException. Its inner exception is the
                // Graph ServiceException with status 401.
                Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<ServiceException>(refused.InnerException).StatusCode);
            }
            finally
            {
                PropertiesController.DataFilesLocation = previous;
                System.IO.Directory.Delete(dataFiles, true);
            }
        }

        /// <summary>
        /// A tenant's groups, served on this machine (the sign-in is refused here, so the connection is made without it):
        /// two groups that share a name and one without a name still give the lookup of the others.
        /// </summary>
        [Fact]
        public async Task IntuneGroupsWithASharedOrNoNameAreLookedUp()
        {
            // Four groups: ids 1 and 2 are both named Sales, id 3 has no name, and id 4 is IT.
            var groups = Encoding.UTF8.GetBytes("{\"value\":[{\"id\":\"1\",\"displayName\":\"Sales\"},{\"id\":\"2\",\"displayName\":\"Sales\"},{\"id\":\"3\"},{\"id\":\"4\",\"displayName\":\"IT\"}]}");
            using (var server = new HttpListener())
            {
                var port = Serve(server, groups);
                try
                {
                    // The non-public constructor takes a GraphServiceClient aimed at the local
                    // server with no authentication provider, plus a null second argument. This
                    // skips the sign-in that the test above shows is refused.
                    var connection = (AzureConnection)Activator.CreateInstance(typeof(AzureConnection), BindingFlags.NonPublic | BindingFlags.Instance, null,
                        new object[] { new GraphServiceClient($"http://127.0.0.1:{port}", null), null }, null);

                    var byName = await connection.GetGroupsAsync();

                    Assert.Equal("1", byName["Sales"]);
                    Assert.Equal("4", byName["IT"]);
                    // Two entries remain: Sales keeps the first id, 1, IT keeps 4, and the group
                    // without a name is left out.
                    Assert.Equal(2, byName.Count);
                }
                finally
                {
                    server.Stop();
                }
            }
        }
    }
}
