/*
 * Talks to a remote XML-RPC contact service and turns its answers into licence state for the app.
 * Each request method builds a methodCall string with the API key from AppConstants, POSTs it as
 * text/xml to AppConstants.infusionsoft_apiUrl with a new HttpClient, loads the reply into an
 * XmlDocument and pulls text out of param or member nodes. The three status methods call
 * GetInfusionSoftStatus for the current GlobalSettings.UserId and test the returned group text for
 * fixed id substrings. They then write Session and Settings fields and raise the static events.
 * GetDateTimeOfUser turns the start date kept in Settings.date into a count of remaining trial
 * days, and both GetInterPrephoneStatus and GetRemoteMicStatus write that same field.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using MELRERO.Common.Models;
using MELRERO.Common.Lib;
using System.Net.Http;
using System.Xml;
using System.Text;
using System.Security;
using static MELRERO.Core.Services.XmppSession;


namespace MELRERO.Core.Common
{
    /// <summary>
    /// Holds only static members; callers subscribe to the events below to learn when a status
    /// check has updated Session.
    /// </summary>
    public class CommonFunctionality
    {
        public delegate void OnGetStatusDesktopApp();
        /// <summary>
        /// Raised with no argument by GetDeskTopAppStatus after it changes the desktop trial state
        /// in Session.
        /// </summary>
        public static event OnGetStatusDesktopApp on_GetStatusDesktopApp;
        public delegate void OnGetStatusRemoteMic(string  status);
        /// <summary>
        /// Carries the message that GetRemoteMicStatus or GetDeskTopAppStatus has just stored in
        /// Session.MicTrialDays.
        /// </summary>
        public static event OnGetStatusRemoteMic on_GetStatusRemoteMic;
        public delegate void OnGetStatusInterPrephone(string status);
        /// <summary>
        /// Carries the message that GetInterPrephoneStatus has just stored in
        /// Session.InterPrephoneTrialDays.
        /// </summary>
        public static event OnGetStatusInterPrephone on_GetStatusInterPrephone;
        /// <summary>
        /// Asks the service to add a contact to a group and returns true only when the reply's
        /// value text is exactly "1". Both ids go inside int elements, so they are expected to be
        /// numeric strings. There is no try/catch here, so network errors and malformed reply XML
        /// surface as exceptions from the returned task.
        /// </summary>
        public static async Task<bool> addGroupId(string ContactId,string groupId)
        {
            var s = "";
            bool success;
            // SecurityElement.Escape replaces XML special characters in the ids, so a stray < or &
            // cannot change the request markup.
            var reqString = "<methodCall><methodName>ContactService.addToGroup</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><int>" + SecurityElement.Escape(ContactId) + "</int></value></param><param><value><int>" + SecurityElement.Escape(groupId) + "</int></value></param></params></methodCall>";

            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                request.Content = new StringContent(reqString, Encoding.UTF8, "text/xml");//CONTENT-TYPE header 
                var httpResp = await httpClient
                    .SendAsync(request);
                var resp = httpResp;
                var Giveoutput = await resp.Content.ReadAsStringAsync();
                var output = Giveoutput;
                XmlDocument doc = new XmlDocument();
                // With no resolver set, LoadXml does not fetch external DTDs or entities that the
                // reply may reference.
                doc.XmlResolver = null;
                doc.LoadXml(output.ToString());
                XmlNodeList node = doc.SelectNodes("//param");
                // Keeps the text of the last param that has any text, so a reply with several
                // params yields the final one.
                foreach (XmlElement item in node)
                {
                    if (!string.IsNullOrEmpty(item.InnerText))
                        s = item.InnerText;
                }
            }
            // An empty reply text and any value other than "1", such as "0", both give false.
            if (!string.IsNullOrEmpty(s))
            {
                if (s.Equals("1"))
                    success = true;
                else
                    success = false;

            }
            else
                success = false;
            return success;

        }

        /// <summary>
        /// Uses the same request and reply handling as addGroupId but calls removeFromGroup;
        /// returns true only when the reply text is exactly "1".
        /// </summary>
        public static async Task<bool> removeGroupId(string ContactId, string groupId)
        {
            var s = "";
            bool success;
            var reqString = "<methodCall><methodName>ContactService.removeFromGroup</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><int>" + SecurityElement.Escape(ContactId) + "</int></value></param><param><value><int>" + SecurityElement.Escape(groupId) + "</int></value></param></params></methodCall>";

            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                request.Content = new StringContent(reqString, Encoding.UTF8, "text/xml");//CONTENT-TYPE header 
                var httpResp = await httpClient
                    .SendAsync(request);
                var resp = httpResp;
                var Giveoutput = await resp.Content.ReadAsStringAsync();
                var output = Giveoutput;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(output.ToString());
                XmlNodeList node = doc.SelectNodes("//param");
                foreach (XmlElement item in node)
                {
                    if (!string.IsNullOrEmpty(item.InnerText))
                        s = item.InnerText;
                }
            }
            if (!string.IsNullOrEmpty(s))
            {
                if (s.Equals("1"))
                    success = true;
                else
                    success = false;

            }
            else
                success = false;
            return success;

        }
        /// <summary>
        /// Looks up one contact by email and returns its id and group text joined by "$". For
        /// example, it returns "42$..." when the contact is found and just "$" when no member node
        /// matched, so callers split on "$" and must handle empty halves.
        /// </summary>
        public static async Task<string> CheckEmail(string emailAddress)
        {
            var infusionSoftIdFromis = "";
            var groupIds = "";
            var reqString = "<methodCall><methodName>DataService.query</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><string>Contact</string></value></param><param> <value><int>1</int></value> </param> <param> <value><int>0</int></value></param><param> <value><struct>  <member><name>Email</name>   <value><string>" + SecurityElement.Escape(emailAddress) + "</string></value> </member></struct></value></param><param><value><array> <data> <value><string>Id</string></value> <value><string>Groups</string></value></data> </array></value></param></params></methodCall>";

            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                request.Content = new StringContent(reqString.ToString(), Encoding.UTF8, "text/xml");//CONTENT-TYPE header 
                var httpResp = await httpClient
                    .SendAsync(request);
                var resp = httpResp;
                var Giveoutput = await resp.Content.ReadAsStringAsync();
                var output = Giveoutput;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(output.ToString());
                // A member node's InnerText runs its name and value together, so removing the
                // field name and trimming leaves the value; member text "Id42" becomes "42".
                XmlNodeList node = doc.SelectNodes("//member");
                foreach (XmlElement item in node)
                {
                    if (!string.IsNullOrEmpty(item.InnerText))
                    {
                        // Both checks run on the same node, and a later matching node overwrites
                        // the value taken from an earlier one.
                        if (item.InnerText.Contains("Id"))
                        {
                            infusionSoftIdFromis = item.InnerText.Replace("Id", "").Trim();
                        }
                        if (item.InnerText.Contains("Groups"))
                        {
                            groupIds = item.InnerText.Replace("Groups", "").Trim();
                        }
                    }
                }

            }
            return (infusionSoftIdFromis + "$" + groupIds);
        }

        /// <summary>
        /// Works like CheckEmail but is keyed on Username and asks only for Id; returns "" when no
        /// member node carries it.
        /// </summary>
        public static async Task<string> GetContactID(string username)
        {
            string infusionSoftIdFromis = "";
            var reqString = "<methodCall><methodName>DataService.query</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><string>Contact</string></value></param><param> <value><int>1</int></value> </param> <param> <value><int>0</int></value></param><param> <value><struct>  <member><name>Username</name>   <value><string>" + SecurityElement.Escape(username) + "</string></value> </member></struct></value></param><param><value><array> <data> <value><string>Id</string></value></data> </array></value></param></params></methodCall>";

            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                request.Content = new StringContent(reqString.ToString(), Encoding.UTF8, "text/xml");//CONTENT-TYPE header 
                var httpResp = await httpClient
                    .SendAsync(request);
                var resp = httpResp;
                var Giveoutput = await resp.Content.ReadAsStringAsync();
                var output = Giveoutput;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(output.ToString());
                XmlNodeList node = doc.SelectNodes("//member");
                foreach (XmlElement item in node)
                {
                    if (!string.IsNullOrEmpty(item.InnerText))
                    {
                        if (item.InnerText.Contains("Id"))
                        {
                            infusionSoftIdFromis = item.InnerText.Replace("Id", "").Trim();
                        }

                    }
                }
            }
            return infusionSoftIdFromis;
        }

        /// <summary>
        /// Fetches the Groups field for a username and returns the text of the last non-empty
        /// param, or "" on any exception. Callers therefore cannot tell a failed call from a
        /// contact without groups.
        /// </summary>
        public static async Task<string> GetInfusionSoftStatus(string uname)
        {
            string infusionSoftIdFromis = "";
            var reqString = "";
            string status = "";
            try
            {
                reqString = "<methodCall><methodName>DataService.query</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><string>Contact</string></value></param><param> <value><int>1</int></value> </param> <param> <value><int>0</int></value></param><param> <value><struct>  <member><name>Username</name>   <value><string>" + SecurityElement.Escape(uname) + "</string></value> </member></struct></value></param><param><value><array> <data> <value><string>Groups</string></value></data> </array></value></param></params></methodCall>";

                using (var httpClient = new HttpClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                    request.Content = new StringContent(reqString.ToString(), Encoding.UTF8, "text/xml");//CONTENT-TYPE header 
                    var httpResp = await httpClient
                        .SendAsync(request);
                    var resp = httpResp;
                    var Giveoutput = await resp.Content.ReadAsStringAsync();
                    var output = Giveoutput;
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(output.ToString());
                    XmlNodeList node = doc.SelectNodes("//param");
                    foreach (XmlElement item in node)
                    {
                        // Callers only test this text with Contains, so any surrounding text
                        // inside the param does not change their result.
                        if (!string.IsNullOrEmpty(item.InnerText))
                        {
                            infusionSoftIdFromis = item.InnerText;
                        }

                    }
                }
                status = infusionSoftIdFromis;
            }
            catch (Exception ex)
            {
                status = "";
            }


            return status;
        }

        /// <summary>
        /// Sets the desktop app's licence state from the user's group text. The branches are tested
        /// in order, so text containing both the 1316 and 1314 substrings takes the purchased
        /// branch. Any exception, including one from the service call or an event handler, is
        /// swallowed and leaves Session as far as the method got.
        /// </summary>
        public static async Task GetDeskTopAppStatus()
        {
            try
            {
                var str = await CommonFunctionality.GetInfusionSoftStatus(GlobalSettings.UserId);
                string groupID = str;
                // An empty string means the lookup failed, because GetInfusionSoftStatus maps
                // errors to "". The app is disabled with a retry message and no event is raised.
                if (string.IsNullOrEmpty(groupID))
                {
                    Session.MicTrialDays = "Error,please retry";
                    Session.IsAppEnabled = false;

                }
                else if (groupID.Contains("1316"))
                {
                    Session.MicTrialDays = "";
                    // The flag is written only when it is not already 1.
                    if (MELRERO.Common.Lib.Settings.AppPurchased != 1)
                    {
                        MELRERO.Common.Lib.Settings.AppPurchased = 1;
                    }
                }
                else if (groupID.Contains("1314"))
                {
                    var str3 = await CommonFunctionality.GetDateTimeOfUser(GlobalSettings.UserId);
                    string days = str3;
                    // GetDateTimeOfUser returns "" once more than seven days have passed and null
                    // if the saved date cannot be parsed; both cases land here as expired.
                    if (string.IsNullOrEmpty(days))
                    {
                        Session.MicTrialDays = "Application Trial Expired";
                        Session.AppTrial = true;
                        Session.IsAppEnabled = false;
                        // The expired path raises the desktop event before the mic event, while
                        // the days-left path below raises them in the opposite order.
                        on_GetStatusDesktopApp();
                        on_GetStatusRemoteMic(Session.MicTrialDays);
                    }
                    else
                    {
                        Session.MicTrialDays = "Application Trial Days Left: " + days;
                        Session.AppTrial = true;
                        on_GetStatusRemoteMic(Session.MicTrialDays);
                        on_GetStatusDesktopApp();

                    }


                }
                else
                {
                    // Any other group text marks a disabled trial without touching MicTrialDays
                    // and raises only the desktop event.
                    Session.AppTrial = true;
                    Session.IsAppEnabled = false;

                    on_GetStatusDesktopApp();
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Follows the same pattern for the InterPrephone feature with its own substrings, tested
        /// in order: 1864 marks it purchased, 1170 expired, 1168 a running trial, and anything else
        /// starts a trial. Unlike GetDeskTopAppStatus there is no try/catch, so exceptions reach
        /// the caller's task.
        /// </summary>
        public static async Task GetInterPrephoneStatus()
        {
            var str = await CommonFunctionality.GetInfusionSoftStatus(GlobalSettings.UserId);
            string groupID = str;
            if (string.IsNullOrEmpty(groupID))
            {
                Session.IsInterPrephoneEnabled = false;
                Session.InterPrephoneTrialDays = "InterPrephone Error,please retry";
            }
            else if (groupID.Contains("1864"))
            {
                Session.InterPrephoneTrialDays = "";

                if (MELRERO.Common.Lib.Settings.InterPrephonePurchased != 1)
                {
                    MELRERO.Common.Lib.Settings.InterPrephonePurchased = 1;
                }
            }
            else if (groupID.Contains("1170"))
            {
                Session.IsInterPrephoneEnabled = false;
                Session.InterPrephoneTrialDays = "InterPrephone Trial Expired";
                on_GetStatusInterPrephone(Session.InterPrephoneTrialDays);
            }
            else if (groupID.Contains("1168"))
            {
                var daysLeft = await CommonFunctionality.GetDateTimeOfUser(GlobalSettings.UserId);
                string daysLeft1 = daysLeft;
                // Both null and "" from GetDateTimeOfUser count as expired.
                if (string.IsNullOrEmpty(daysLeft1))
                {
                    Session.InterPrephoneTrialDays = "InterPrephone Trial Expired";
                    Session.IsInterPrephoneEnabled = false;
                    on_GetStatusInterPrephone(Session.InterPrephoneTrialDays);
                }
                else
                {
                    // IsInterPrephoneEnabled is set to false on the trial branches too; only the
                    // purchased and empty-text branches handle it differently.
                    MELRERO.Common.Lib.Settings.InterPrephoneTrial = 1;
                    Session.IsInterPrephoneEnabled = false;
                    Session.InterPrephoneTrialDays = "InterPrephone Trial Days Left: " + daysLeft1;
                    on_GetStatusInterPrephone(Session.InterPrephoneTrialDays);
                }
            }

            else
            {
                // Stores today's date in Settings.date, which GetDateTimeOfUser counts down from,
                // and reports the full seven days.
                MELRERO.Common.Lib.Settings.InterPrephoneTrial = 1;

                Session.IsInterPrephoneEnabled = false;
                Settings.date = DateTime.Today.ToString();
                Session.InterPrephoneTrialDays = "InterPrephone Trial Days Left: 7";
                on_GetStatusInterPrephone(Session.InterPrephoneTrialDays);
            }
        }

        /// <summary>
        /// Remote mic counterpart of the method above: 763 marks it purchased, 1170 expired and
        /// 1168 a running trial. Because the 1170 and 1168 substrings are shared, the same group
        /// text drives this method and GetInterPrephoneStatus alike. There is no try/catch here
        /// either.
        /// </summary>
        public static async Task GetRemoteMicStatus()
        {
            var str = await CommonFunctionality.GetInfusionSoftStatus(GlobalSettings.UserId);
            string groupID = str;
            if (string.IsNullOrEmpty(groupID))
            {
                Session.IsmicEnabled = false;
                Session.MicTrialDays = "Remote Mic Error,please retry";
            }
            else if (groupID.Contains("763"))
            {
                Session.MicTrialDays = "";
                if (MELRERO.Common.Lib.Settings.RemoteMicPurchased != 1)
                {
                    MELRERO.Common.Lib.Settings.RemoteMicPurchased = 1;
                }
            }
            else if (groupID.Contains("1170"))
            {
                Session.IsmicEnabled = false;
                Session.MicTrialDays = "Remote Mic Trial Expired";
                on_GetStatusRemoteMic(Session.MicTrialDays);
            }
            else if (groupID.Contains("1168"))
            {
                var daysLeft = await CommonFunctionality.GetDateTimeOfUser(GlobalSettings.UserId);
                string daysLeft1 = daysLeft;
                if (string.IsNullOrEmpty(daysLeft1))
                {
                    Session.MicTrialDays = "Remote Mic Trial Expired";
                    Session.IsmicEnabled = false;
                    on_GetStatusRemoteMic(Session.MicTrialDays);
                }
                else
                {
                    // The running-trial branch leaves IsmicEnabled as it was.
                    Session.MicTrialDays = "Remote Mic Trial Days Left: " + daysLeft1;
                    on_GetStatusRemoteMic(Session.MicTrialDays);
                }
            }

            else
            {
                // Writes the same Settings.date that GetInterPrephoneStatus writes, so whichever
                // of the two runs its fallback branch last sets the start date that both
                // countdowns read.
                MELRERO.Common.Lib.Settings.date = DateTime.Today.ToString();
                Session.MicTrialDays = "Remote Mic Trial Days Left: 7";
                on_GetStatusRemoteMic(Session.MicTrialDays);
            }
        }

        /// <summary>
        /// Returns the remaining trial days as a string: "7" when no start date is stored, "0" to
        /// "7" within the window, "" once past it, and null if the stored date cannot be converted.
        /// </summary>
        public static async Task<string> GetDateTimeOfUser(string Ujid)
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.date))
                {
                    var getDate = Settings.date;
                    var TodayDateTime = DateTime.Today;
                    // The stored text comes from DateTime.Today.ToString() in this file, and
                    // Convert.ToDateTime reads it back with the same current-culture rules.
                    var getSavedDate = Convert.ToDateTime(getDate);
                    var getsavedToshrt = getSavedDate.ToShortDateString();
                    // Round-tripping both dates through an invariant dd/MM/yyyy string drops the
                    // time of day, so their difference is a whole number of days.
                    getsavedToshrt = getSavedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    getSavedDate = DateTime.ParseExact(getsavedToshrt, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    var getToday = TodayDateTime.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    TodayDateTime = DateTime.ParseExact(getToday, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    var timesDiff = TodayDateTime - getSavedDate;
                    var Diffdays = Convert.ToInt16(timesDiff.TotalDays);
                    double days1 = (TodayDateTime - getSavedDate).TotalDays;
                    // Worked example: a start date 3 days ago gives Diffdays 3 and CalDiffDays 4,
                    // returned as "4". A start date 7 days ago gives "0", which still counts as
                    // active, and 8 days ago gives -1 and the empty string. A start date in the
                    // future gives a result above 7.
                    int CalDiffDays = 7 - Diffdays;
                    if (CalDiffDays >= 0)
                    {
                        return CalDiffDays.ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "7";
                }
            }
            catch (Exception ex)
            {
                // Parse and conversion failures end here with null, which callers treat the same
                // as the expired empty string.
                return null;
            }
        }

        /// <summary>
        /// Fetches Phone1 for a username by taking a member node whose text mentions Phone1 and
        /// removing the field name from it. Returns "" when no member matches or on any exception.
        /// </summary>
        public static async Task<string> GetPhonenumber(string username)
        {
            string phoneNumber = "";
            try
            {
                var reqString = "<methodCall><methodName>DataService.query</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><string>Contact</string></value></param><param> <value><int>1</int></value> </param> <param> <value><int>0</int></value></param><param> <value><struct>  <member><name>Username</name>   <value><string>" + SecurityElement.Escape(username) + "</string></value> </member></struct></value></param><param><value><array> <data> <value><string>Phone1</string></value></data> </array></value></param></params></methodCall>";

                using (var httpClient = new HttpClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, AppConstants.infusionsoft_apiUrl);
                    request.Content = new StringContent(reqString, Encoding.UTF8, "text/xml");
                    var httpResp = await httpClient
                        .SendAsync(request);
                    var output = await httpResp.Content.ReadAsStringAsync();
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(output);
                    XmlNodeList node = doc.SelectNodes("//member");
                    foreach (XmlElement item in node)
                    {
                        if (!string.IsNullOrEmpty(item.InnerText) && item.InnerText.Contains("Phone1"))
                        {
                            phoneNumber = item.InnerText.Replace("Phone1", "").Trim();
                        }
                    }
                    return phoneNumber;
                }
            }
            catch (Exception ex)
            {
                return "";
            }
        }
    }
}
