/*
 * Reads the launcher's settings.avdata XML from the common application data folder once, at
 * construction, and exposes the token and user names it found. The token is taken from
 * Settings/AppSettings first and, failing that, from Settings/Users/User, and first and last names
 * come from the node list that produced it. A missing, empty or unreadable file, or any error
 * while querying, leaves the token null and the names unset.
 */
using System;
using System.IO;
using System.Xml;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class LauncherTokenProvider : ILauncherTokenProvider
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly string launcherAvSettingsPath;
        private string currentToken;
        private string firstName;
        private string lastName;

        /// <summary>
        /// Loads eagerly, so the properties reflect the file as it was when the instance was
        /// created; later changes to the file need a new instance.
        /// </summary>
        public LauncherTokenProvider()
        {
            this.launcherAvSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalrotia\\Launcher\\settings.avdata");
            this.LoadCurrentToken();
        }

        public string CurrentToken
        {
            get
            {
                return this.currentToken;
            }
        }

        public string FirstName
        {
            get
            {
                return this.firstName;
            }
        }

        public string LastName
        {
            get
            {
                return this.lastName;
            }
        }

        private void LoadCurrentToken()
        {
            this.currentToken = this.ReadTokenFromLauncherSettingsFile();
        }

        /// <summary>
        /// Returns null instead of throwing; both the load and the XPath queries are wrapped, so a
        /// malformed file only produces an error log.
        /// </summary>
        private string ReadTokenFromLauncherSettingsFile()
        {
            var document = new XmlDocument();

            try
            {
                var fi = new FileInfo(this.launcherAvSettingsPath);
                if (!fi.Exists || fi.Length == 0)
                {
                    Log.Error("Launcher config could not be found");
                    return null;
                }

                // FileShare.ReadWrite lets the read succeed while another process holds the file
                // open for writing.
                using (var fs = new FileStream(this.launcherAvSettingsPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    document.Load(fs);
                }
            }
            catch (Exception exc)
            {
                Log.Error("Exception accessing the config file: " + exc.Message);
                return null;
            }

            string token = null;

            try
            {
                // The paths are relative to the document, so the root element must be Settings.
                var nodeList = document.SelectNodes("Settings/AppSettings");

                token = this.FindToken(nodeList);

                if (token == null)
                {
                    Log.Error("No machine token found, searching for user token");
                    nodeList = document.SelectNodes("Settings/Users/User");
                    token = this.FindToken(nodeList);

                    if (token == null)
                    {
                        Log.Error("No user token found as well - free & unregistered");
                    }
                    else
                    {
                        this.firstName = this.FindFirstName(nodeList);
                        this.lastName = this.FindLastName(nodeList);
                    }
                }

                // nodeList is whichever list produced the token, so the names come from
                // AppSettings or from User nodes to match.
                if (token != null)
                {
                    this.firstName = this.FindFirstName(nodeList);
                    this.lastName = this.FindLastName(nodeList);
                }
            }
            catch (Exception exc)
            {
                Log.Error("Exception processing the config file: " + exc.Message);
                return null;
            }

            return token;
        }

        /// <summary>
        /// Returns the inner text of the first token child across the nodes, or null; an empty
        /// token element gives an empty string, which the caller's null checks treat as found.
        /// </summary>
        private string FindToken(XmlNodeList nodeList)
        {
            if (nodeList == null)
            {
                return null;
            }

            foreach (XmlNode node in nodeList)
            {
                var tokenNode = node.SelectSingleNode("token");

                if (tokenNode != null)
                {
                    return tokenNode.InnerText;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches independently of FindToken, so the name comes from the first node that has a
        /// FirstName, which need not be the node holding the token.
        /// </summary>
        private string FindFirstName(XmlNodeList nodeList)
        {
            if (nodeList == null)
            {
                return null;
            }

            foreach (XmlNode node in nodeList)
            {
                var tokenNode = node.SelectSingleNode("FirstName");

                if (tokenNode != null)
                {
                    return tokenNode.InnerText;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same first-match rule as FindFirstName, for LastName.
        /// </summary>
        private string FindLastName(XmlNodeList nodeList)
        {
            if (nodeList == null)
            {
                return null;
            }

            foreach (XmlNode node in nodeList)
            {
                var tokenNode = node.SelectSingleNode("LastName");

                if (tokenNode != null)
                {
                    return tokenNode.InnerText;
                }
            }

            return null;
        }
    }
}
