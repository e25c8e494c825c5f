// Stand-in for the update server's database access: the stored procedures that publishing calls run against the
// in-memory store of the stand-in server.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.UpdateServices.Administration;
using Microsoft.UpdateServices.Internal.BaseApi;

namespace Microsoft.UpdateServices.Internal.DatabaseAccess
{
    public class ServerSyncUrlData
    {
        public byte[] FileDigest { get; set; }
        public string MUUrl { get; set; }
    }

    public static class CommonDataAccess
    {
        public static string FileDigestToString(byte[] digest)
        {
            var text = new StringBuilder(digest.Length * 2);
            foreach (var b in digest)
            {
                text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }
    }

    public class AdminDataAccess
    {
        private readonly UpdateServer _server;

        public AdminDataAccess(IUpdateServer updateServer)
        {
            _server = (UpdateServer)updateServer;
        }

        public UpdateServerUserRole GetCurrentUserRole() => _server.CurrentUserRole;

        public int ExecuteSPGetLatestRevisionNumberForUpdate(Guid updateId)
        {
            lock (_server.Updates)
            {
                return _server.Updates.TryGetValue(updateId, out var update) ? update.Id.RevisionNumber : 0;
            }
        }

        public string ExecuteSPGetTempContentCache() => _server.TempShare;

        /// <summary>
        /// Stores a package (from its update-services package XML) or, without one, a category (from its update XML).
        /// </summary>
        public void ImportUpdateForPublishing(string updateXml, string uspXml, ServerSyncUrlData[] urlData, bool metadataOnly)
        {
            Update update;
            if (uspXml != null)
            {
                var package = UpdateServicesPackage.FromXml(uspXml);
                update = new Update(_server, package.PackageId, package.RevisionNumber, package.Title, package, uspXml);
            }
            else
            {
                var root = XDocument.Parse(updateXml).Root;
                XElement First(string name, XElement under = null) => (under ?? root).Descendants().First(e => e.Name.LocalName == name);
                var id = (Guid)First("UpdateIdentity").Attribute("UpdateID");
                var type = (UpdateCategoryType)Enum.Parse(typeof(UpdateCategoryType), (string)First("CategoryInformation").Attribute("CategoryType"));
                var parent = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "AtLeastOne");
                var parentId = parent == null ? Guid.Empty : (Guid)First("UpdateIdentity", parent).Attribute("UpdateID");
                if (parentId != Guid.Empty && ExecuteSPGetLatestRevisionNumberForUpdate(parentId) == 0)
                {
                    throw new InvalidOperationException("invalid category level: the parent category is missing");
                }
                update = new UpdateCategory(_server, id, First("Title").Value, type, parentId);
            }
            lock (_server.Updates)
            {
                _server.Updates[update.Id.UpdateId] = update;
            }
        }
    }
}
