/*
 * Holds the SMTP settings that EmailHandler.GetEmailClient checks: both enable flags, a server
 * name, a positive port and a sender address.
 */
namespace SYVIRIO.Controllers.Emails
{
	public sealed class EmailSettings
	{
		public AuthenticationMethod AuthenticationMethod { get; set; }
		public bool Enabled { get; set; }
		public bool EnableSmtpSetting { get; set; }
		public string Name { get; set; }
		public uint Port { get; set; }
		public string SendFrom { get; set; }
		public string ServerFqdn { get; set; }
	} // EmailSettings
}
