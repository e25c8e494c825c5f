/*
 * Handles a password-reset request for an email address against a remote XML-RPC contact service.
 * The address must first match a pattern. CheckEmail then queries the service for the contact's Id
 * and Groups and returns them joined as "id$groups". The click handler splits that result and
 * stores the id in the static contactId. Through CommonFunctionality it takes group 1006 off the
 * contact if present and then adds it back, reporting success only when the add succeeds. Any
 * exception along the way ends in the same failure message.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;
using MELRERO.Core.Common;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for ForgotPassword.xaml
    /// </summary>
    public partial class ForgotPassword : Window
    {
        public ForgotPassword()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Static, so the last looked-up contact id is shared by every ForgotPassword window.
        /// </summary>
        public static string contactId { get; set; }

        #endregion

        #region EventHandler

        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private async void btn_sendmypass_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsValidEmail(txtbox_email.Text))
                {
                    string strcontactid = await CheckEmail(txtbox_email.Text);
                    // An empty result or a bare "$" means no contact was found, so nothing happens
                    // and no message is shown, just as for an address that fails the pattern.
                    if (!string.IsNullOrEmpty(strcontactid) && !strcontactid.Equals("$"))
                    {
                        // Example: "42$1006,2000" gives contactId "42" and the group ids "1006"
                        // and "2000".
                        string[] strSplitCustomer = strcontactid.Split('$');
                        string[] groupId = strSplitCustomer.Last().Split(',');
                        contactId = strSplitCustomer.First();
                        // When the contact already holds the group, it is removed first, so the
                        // add below always applies it to a contact that lacks it.
                        if (groupId.Contains("1006"))
                        {
                            bool isGroupId = await CommonFunctionality.removeGroupId(contactId, "1006");
                            if (!isGroupId)
                            {
                                MessageBox.Show("Mail could not be sent, Try again");
                                return;
                            }
                        }
                        bool isGroupIdForgot = await CommonFunctionality.addGroupId(contactId, "1006");
                        if (!isGroupIdForgot)
                        {
                            MessageBox.Show("Mail could not be sent, Try again");
                            return;
                        }
                        else
                        {
                            MessageBox.Show("Mail has been sent, please check, Ok");

                        }
                    }
                }

            }
            catch (Exception)
            {
                MessageBox.Show("Mail could not be sent, Try again");
            }
        }
        private bool IsValidEmail(string emailAddress)
        {
            Regex regex = new Regex(@"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
            return regex.IsMatch(emailAddress);
        }

        private async Task<string> CheckEmail(string emailAddress)
        {
            string pwd = "";
            string groupId = "";

            // The XML-RPC call is built by hand, with an Email filter holding the address and the
            // selected fields Id and Groups.
            string SOAP = "<methodCall><methodName>DataService.query</methodName><params><param><value><string>" + AppConstants.Apikey_infusionsoft + "</string></value></param><param><value><string>Contact</string></value></param><param> <value><int>1</int></value> </param> <param> <value><int>0</int></value></param><param> <value><struct>  <member><name>Email</name>   <value><string>" + emailAddress + "</string></value> </member></struct></value></param><param><value><array> <data> <value><string>Id</string></value> <value><string>Groups</string></value></data> </array></value></param></params></methodCall>";

            using (HttpClient client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, "https://app.infusionsoft.example:443/api/xmlrpc");

                request.Content = new StringContent(SOAP.ToString(), Encoding.UTF8, "text/xml");

                HttpResponseMessage response = await client.SendAsync(request);
                string responseResult = await response.Content.ReadAsStringAsync();

                //create a new xml document
                XmlDocument xmld = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // response.
                xmld.XmlResolver = null;

                xmld.LoadXml(responseResult);

                // Each member's InnerText is its name followed by its value, so "Id42" becomes
                // "42" and "Groups1006,2000" becomes "1006,2000"; a later match overwrites an
                // earlier one.
                XmlNodeList nodeList = xmld.SelectNodes("//member");
                foreach (XmlElement node in nodeList)
                {
                    if (!string.IsNullOrEmpty(node.InnerText))
                    {
                        if (node.InnerText.Contains("Id"))
                        {
                            pwd = node.InnerText.Replace("Id", "").Trim();
                        }
                        if (node.InnerText.Contains("Groups"))
                        {
                            groupId = node.InnerText.Replace("Groups", "").Trim();
                        }   
                    }
                }
            }

            // When nothing matched, both parts stay empty and the result is just "$".
            return pwd + '$' + groupId;
        }
            
        #endregion
      }
}
