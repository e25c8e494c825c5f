/*
 * Holds the subject, body and recipient addresses that EmailHandler.SendEmail copies into a mail
 * message.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace SYVIRIO.Controllers.Emails
{
	public sealed class EmailMessage
	{
		internal string Body { get; set; }
		internal string Subject { get; set; }
		internal IList<MailAddress> To { get; set; }
	} // EmailMessage
}
