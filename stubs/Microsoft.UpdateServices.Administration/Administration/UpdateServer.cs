// Stand-in for the update server admin API's server objects. The update server can't be had here: AdminProxy hands
// out one in-process server per name and port, which keeps the updates and categories published to it in memory
// (and their content under a folder in the temp directory), so that publishing, reading back and revising run end
// to end on this machine. Nothing is sent to other computers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Microsoft.UpdateServices.Administration
{
    public static class AdminProxy
    {
        private static readonly Dictionary<string, UpdateServer> Servers = new Dictionary<string, UpdateServer>(StringComparer.OrdinalIgnoreCase);

        public static IUpdateServer GetUpdateServer()
        {
            return GetUpdateServer(Environment.MachineName, false, 8530);
        }

        /// <summary>
        /// useSecureConnection is ignored in this stub, unlike the update server API, which uses it
        /// to choose a secure connection; here one in-memory server is kept per name and port, so
        /// two calls that differ only in that flag get the same server.
        /// </summary>
        public static IUpdateServer GetUpdateServer(string serverName, bool useSecureConnection, int portNumber)
        {
            if (string.IsNullOrWhiteSpace(serverName))
            {
                throw new ArgumentNullException(nameof(serverName));
            }
            lock (Servers)
            {
                var key = serverName + ":" + portNumber;
                if (!Servers.TryGetValue(key, out var server))
                {
                    server = new UpdateServer(serverName, portNumber);
                    Servers.Add(key, server);
                }
                return server;
            }
        }
    }

    public interface IUpdateServer
    {
        string Name { get; }
        int PortNumber { get; }
        Version Version { get; }
        string PreferredCulture { get; set; }
        IUpdateServerConfiguration GetConfiguration();
        IUpdateCategory GetUpdateCategory(Guid id);
        bool IsPrerequisitePresent(Guid updateId);
        IUpdate GetUpdate(UpdateRevisionId id);
        UpdateCollection GetUpdates();
        UpdateCategoryCollection GetUpdateCategories();
        UpdateClassificationCollection GetUpdateClassifications();
        IComputerTargetGroup[] GetComputerTargetGroups();
        ISubscription GetSubscription();
        void ExportPackageMetadata(UpdateRevisionId id, string fileName);
        void ExpirePackage(UpdateRevisionId id);
        void DeleteUpdate(Guid updateId);
    }

    public interface IUpdateServerConfiguration
    {
        Guid ServerId { get; }
        string LocalContentCachePath { get; set; }
        int LocalPublishingMaxCabSize { get; set; }
        bool AllUpdateLanguagesEnabled { get; set; }
        StringCollection SupportedUpdateLanguages { get; }
        StringCollection GetEnabledUpdateLanguages();
        void SetEnabledUpdateLanguages(StringCollection languages);
        UpdateServerConfigurationState GetUpdateServerConfigurationState();
        void SetSigningCertificate();
        void SetSigningCertificate(string pfxFile, SecureString password);
        void GetSigningCertificate(string certificateFile);
        void Save();
    }

    public interface IComputerTargetGroup
    {
        Guid Id { get; }
        string Name { get; }
    }

    public enum SynchronizationStatus { NotProcessing, Running, Stopping }

    public enum UpdateServerConfigurationState { Ready, SaveInProgress }

    public interface ISubscription
    {
        SynchronizationStatus GetSynchronizationStatus();
        void StartSynchronizationForCategoryOnly();
        void StopSynchronization();
        UpdateCategoryCollection GetUpdateCategories();
        UpdateClassificationCollection GetUpdateClassifications();
        void SetUpdateCategories(UpdateCategoryCollection categories);
        void Save();
    }

    public class UpdateCollection : List<IUpdate>
    {
    }

    public class UpdateCategoryCollection : List<IUpdateCategory>
    {
    }

    public class UpdateClassificationCollection : List<IUpdateClassification>
    {
    }

    internal sealed class UpdateServer : IUpdateServer
    {
        private readonly Configuration _configuration;
        private readonly Subscription _subscription = new Subscription();

        internal UpdateServer(string name, int port)
        {
            Name = name;
            PortNumber = port;
            _configuration = new Configuration { LocalContentCachePath = Share + @"\WSUSContent" };
            Directory.CreateDirectory(_configuration.LocalContentCachePath);
            Directory.CreateDirectory(TempShare);
            foreach (var classification in Enum.GetValues(typeof(PackageUpdateClassification)).Cast<PackageUpdateClassification>().Distinct())
            {
                Classifications.Add(new UpdateClassification(classification));
            }
        }

        /// <summary>
        /// The server's share \\name, written as the publisher writes it, its folders joined with a backslash as a UNC path
        /// is (Mono's MONO_IOMAP reads \\name\folder, not \\name/folder). On Linux it is a folder of the working
        /// directory, or with MONO_IOMAP /name.
        /// </summary>
        internal string Share => @"\\" + Name;

        internal string TempShare => Share + @"\WSUSTemp";

        /// <summary>Digests of the files that this server has signed.</summary>
        internal HashSet<string> SignedDigests { get; } = new HashSet<string>();

        internal Dictionary<Guid, Update> Updates { get; } = new Dictionary<Guid, Update>();
        internal List<IUpdateClassification> Classifications { get; } = new List<IUpdateClassification>();

        public string Name { get; }
        public int PortNumber { get; }
        public Version Version => Microsoft.UpdateServices.Internal.ProductVersion.Version;

        /// <summary>The rights of the user on this server: the one who runs the stand-in administers it.</summary>
        internal UpdateServerUserRole CurrentUserRole { get; set; } = UpdateServerUserRole.Administrator;

        public string PreferredCulture { get; set; } = "en";

        public IUpdateServerConfiguration GetConfiguration() => _configuration;

        public IUpdateCategory GetUpdateCategory(Guid id) => (IUpdateCategory)GetUpdate(new UpdateRevisionId(id));

        public bool IsPrerequisitePresent(Guid updateId)
        {
            lock (Updates) return Updates.ContainsKey(updateId);
        }

        public IUpdate GetUpdate(UpdateRevisionId id)
        {
            lock (Updates)
            {
                if (Updates.TryGetValue(id.UpdateId, out var update) && (id.RevisionNumber == 0 || id.RevisionNumber == update.Id.RevisionNumber))
                {
                    return update;
                }
            }
            throw new WsusObjectNotFoundException("The update " + id.UpdateId + " is not on the server.");
        }

        public UpdateCollection GetUpdates()
        {
            var result = new UpdateCollection();
            lock (Updates) result.AddRange(Updates.Values.Where(u => u.UpdateType != UpdateType.Category));
            return result;
        }

        public UpdateCategoryCollection GetUpdateCategories()
        {
            var result = new UpdateCategoryCollection();
            lock (Updates) result.AddRange(Updates.Values.OfType<IUpdateCategory>());
            return result;
        }

        public UpdateClassificationCollection GetUpdateClassifications()
        {
            var result = new UpdateClassificationCollection();
            result.AddRange(Classifications);
            return result;
        }

        /// <summary>
        /// In this stub only an "All Computers" group is returned, unlike the update server API,
        /// which returns every computer target group on the server, the built-in ones and any an
        /// administrator created.
        /// </summary>
        public IComputerTargetGroup[] GetComputerTargetGroups() => new IComputerTargetGroup[] { new ComputerTargetGroup() };

        public ISubscription GetSubscription() => _subscription;

        public void ExportPackageMetadata(UpdateRevisionId id, string fileName)
        {
            var update = (Update)GetUpdate(id);
            if (update.PackageXml == null)
            {
                throw new InvalidOperationException("The update " + id.UpdateId + " was not published locally.");
            }
            File.WriteAllText(fileName, update.PackageXml);
        }

        public void ExpirePackage(UpdateRevisionId id)
        {
            var update = (Update)GetUpdate(id);
            if (!update.IsLocallyPublished)
            {
                throw new InvalidOperationException("Only locally published packages can be expired.");
            }
            update.PublicationState = PublicationState.Expired;
        }

        public void DeleteUpdate(Guid updateId)
        {
            lock (Updates)
            {
                if (!Updates.Remove(updateId))
                {
                    throw new WsusObjectNotFoundException("The update " + updateId + " is not on the server.");
                }
            }
        }

        private sealed class Configuration : IUpdateServerConfiguration
        {
            private StringCollection _enabledLanguages = new StringCollection { "en" };
            private X509Certificate2 _signingCertificate;

            public Guid ServerId { get; } = Guid.NewGuid();
            public string LocalContentCachePath { get; set; }
            public int LocalPublishingMaxCabSize { get; set; } = 100;
            public bool AllUpdateLanguagesEnabled { get; set; }
            public StringCollection SupportedUpdateLanguages { get; } = new StringCollection { "en", "de", "fr", "es", "it", "ja" };
            public StringCollection GetEnabledUpdateLanguages() => _enabledLanguages;
            public void SetEnabledUpdateLanguages(StringCollection languages) => _enabledLanguages = languages;
            /// <summary>
            /// The state is fixed at Ready in this stub, unlike the update server API, which can
            /// report SaveInProgress while a saved configuration is still being applied.
            /// </summary>
            public UpdateServerConfigurationState GetUpdateServerConfigurationState() => UpdateServerConfigurationState.Ready;

            /// <summary>Makes a self-signed certificate the server's signing certificate.</summary>
            public void SetSigningCertificate()
            {
                using (var rsa = RSA.Create(2048))
                {
                    var request = new CertificateRequest("CN=Update Server Publishers Self-signed", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    _signingCertificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                }
            }

            public void SetSigningCertificate(string pfxFile, SecureString password)
            {
                _signingCertificate = new X509Certificate2(pfxFile, password);
            }

            /// <summary>Writes the public part of the signing certificate to the file.</summary>
            public void GetSigningCertificate(string certificateFile)
            {
                if (_signingCertificate == null)
                {
                    throw new InvalidOperationException("The server has no signing certificate.");
                }
                File.WriteAllBytes(certificateFile, _signingCertificate.Export(X509ContentType.Cert));
            }

            /// <summary>
            /// Save does nothing in this stub, unlike the update server API, which writes the
            /// changed settings to the server; here each setter already changes the object that
            /// later GetConfiguration calls return.
            /// </summary>
            public void Save()
            {
            }
        }

        private sealed class ComputerTargetGroup : IComputerTargetGroup
        {
            public Guid Id { get; } = new Guid("a0a08746-4dbe-4a37-9adf-9e7652c0b421");
            public string Name => "All Computers";
        }

        private sealed class Subscription : ISubscription
        {
            private UpdateCategoryCollection _categories = new UpdateCategoryCollection();
            private readonly UpdateClassificationCollection _classifications = new UpdateClassificationCollection();
            public UpdateCategoryCollection GetUpdateCategories() => _categories;
            public UpdateClassificationCollection GetUpdateClassifications() => _classifications;
            public void SetUpdateCategories(UpdateCategoryCollection categories) => _categories = categories;
            /// <summary>
            /// Save does nothing in this stub, unlike the update server API, which stores the
            /// subscription's categories on the server; here SetUpdateCategories already replaces
            /// the collection that GetUpdateCategories returns.
            /// </summary>
            public void Save()
            {
            }

            /// <summary>
            /// The status is fixed at NotProcessing in this stub, unlike the update server API,
            /// which reports Running while a synchronization is under way.
            /// </summary>
            public SynchronizationStatus GetSynchronizationStatus() => SynchronizationStatus.NotProcessing;

            /// <summary>The stand-in server has no upstream server: a synchronization ends at once.</summary>
            public void StartSynchronizationForCategoryOnly()
            {
            }

            /// <summary>
            /// Does nothing in this stub, unlike the update server API, which stops a
            /// synchronization that is running; here none ever runs.
            /// </summary>
            public void StopSynchronization()
            {
            }
        }
    }

    public class WsusObjectNotFoundException : Exception
    {
        public WsusObjectNotFoundException()
        {
        }

        public WsusObjectNotFoundException(string message) : base(message)
        {
        }
    }

    public class WsusInvalidDataException : Exception
    {
        public WsusInvalidDataException()
        {
        }

        public WsusInvalidDataException(string message) : base(message)
        {
        }
    }
}
