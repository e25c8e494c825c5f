// Stand-in for the update server admin API's server objects. The update server can't be had here: AdminProxy hands
// out one in-process server per name and port, which keeps the updates and categories published to it in memory
// (and their content under a folder in the temp directory), so that publishing, reading back and revising run end
// to end on this machine. Nothing is sent to other computers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace Microsoft.UpdateServices.Administration
{
    public static class AdminProxy
    {
        private static readonly Dictionary<string, UpdateServer> Servers = new Dictionary<string, UpdateServer>(StringComparer.OrdinalIgnoreCase);

        public static IUpdateServer GetUpdateServer()
        {
            return GetUpdateServer(Environment.MachineName, false, 8530);
        }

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
                    server = new UpdateServer(serverName, portNumber, useSecureConnection);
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
        bool IsConnectionSecureForApiRemoting { get; }
        Version Version { get; }
        IUpdateServerConfiguration GetConfiguration();
        IUpdate GetUpdate(UpdateRevisionId id);
        UpdateCollection GetUpdates();
        UpdateCategoryCollection GetUpdateCategories();
        UpdateClassificationCollection GetUpdateClassifications();
        IComputerTargetGroup[] GetComputerTargetGroups();
        ISubscription GetSubscription();
        void ExportPackageMetadata(UpdateRevisionId id, string fileName);
        void DeleteUpdate(Guid updateId);
    }

    public interface IUpdateServerConfiguration
    {
        Guid ServerId { get; }
        string LocalContentCachePath { get; set; }
        int LocalPublishingMaxCabSize { get; set; }
        StringCollection GetEnabledUpdateLanguages();
        void Save();
    }

    public interface IComputerTargetGroup
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface ISubscription
    {
        UpdateCategoryCollection GetUpdateCategories();
        UpdateClassificationCollection GetUpdateClassifications();
        void SetUpdateCategories(UpdateCategoryCollection categories);
        void SetUpdateClassifications(UpdateClassificationCollection classifications);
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

        internal UpdateServer(string name, int port, bool ssl)
        {
            Name = name;
            PortNumber = port;
            IsConnectionSecureForApiRemoting = ssl;
            RootFolder = RootOf(name);
            _configuration = new Configuration { LocalContentCachePath = Path.Combine(RootFolder, "WSUSContent") };
            Directory.CreateDirectory(_configuration.LocalContentCachePath);
            foreach (PackageUpdateClassification classification in Enum.GetValues(typeof(PackageUpdateClassification)))
            {
                Classifications.Add(new UpdateClassification(classification));
            }
        }

        /// <summary>The folder that stands for the server's drive and its administrative share \\name.</summary>
        internal string RootFolder { get; }

        /// <summary>Digests of the files that this server has signed.</summary>
        internal HashSet<string> SignedDigests { get; } = new HashSet<string>();

        internal Dictionary<Guid, Update> Updates { get; } = new Dictionary<Guid, Update>();
        internal List<IUpdateClassification> Classifications { get; } = new List<IUpdateClassification>();

        public string Name { get; }
        public int PortNumber { get; }
        public bool IsConnectionSecureForApiRemoting { get; }
        public Version Version => Microsoft.UpdateServices.Internal.ProductVersion.Version;

        /// <summary>The rights of the user on this server: the one who runs the stand-in administers it.</summary>
        internal UpdateServerUserRole CurrentUserRole { get; set; } = UpdateServerUserRole.Administrator;

        public IUpdateServerConfiguration GetConfiguration() => _configuration;

        internal static string RootOf(string name) => Path.Combine(Path.GetTempPath(), "UpdateServerStandIn", name);

        /// <summary>
        /// A path as the server sees it (\\name\share\..., or a path of its own drive written with backslashes) on
        /// this machine: the share of a server name is that server's folder.
        /// </summary>
        internal static string LocalPath(string path)
        {
            var local = path.Replace('\\', '/');
            if (local.StartsWith("//", StringComparison.Ordinal))
            {
                var end = local.IndexOf('/', 2);
                var name = end < 0 ? local.Substring(2) : local.Substring(2, end - 2);
                local = RootOf(name) + (end < 0 ? "" : local.Substring(end));
            }
            return local.Replace('/', Path.DirectorySeparatorChar);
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
            public Guid ServerId { get; } = Guid.NewGuid();
            public string LocalContentCachePath { get; set; }
            public int LocalPublishingMaxCabSize { get; set; } = 100;
            public StringCollection GetEnabledUpdateLanguages() => new StringCollection { "en" };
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
            private UpdateClassificationCollection _classifications = new UpdateClassificationCollection();
            public UpdateCategoryCollection GetUpdateCategories() => _categories;
            public UpdateClassificationCollection GetUpdateClassifications() => _classifications;
            public void SetUpdateCategories(UpdateCategoryCollection categories) => _categories = categories;
            public void SetUpdateClassifications(UpdateClassificationCollection classifications) => _classifications = classifications;
            public void Save()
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
