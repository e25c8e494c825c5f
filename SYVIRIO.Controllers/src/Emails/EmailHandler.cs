/*
 * Builds an SMTP client from email settings and sends one message through it. GetEmailClient uses
 * the given settings or, when none are given, looks them up through the SCCM settings commands. It
 * then checks them in order and returns (null, null) at the first failed check, logging the reason
 * only when verbose. On success it returns a client bound to the server and port, plus the sender
 * address, which callers pass to SendEmail with the message. SendEmail disposes the client it
 * receives, so each client serves one send.
 */
using System;
using System.Net.Mail;
using MELRERO.Core;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.Controllers.Emails
{
	/// <summary>Provides access to sending emails.</summary>
	public static class EmailHandler
	{
		/// <summary>Gets an email client with the given <see cref="ISccmSettingsCommands"/>.</summary>
		/// <param name="sccmCommands">The <see cref="ISccmSettingsCommands"/> interface instance.</param>
		/// <returns> An (<see cref="SmtpClient"/>, sender) tuple. </returns>
		public static ( SmtpClient, string ) GetEmailClient ( ISccmSettingsCommands sccmCommands )
		{
			Argument.NotNull ( sccmCommands, nameof ( sccmCommands ) );

			// Passes no settings so they are looked up, and turns logging on.
			return GetEmailClient ( null, true, sccmCommands );
		} // GetEmailClient

		public static ( SmtpClient, string ) GetEmailClient ( EmailSettings settings, bool verbose, ISccmSettingsCommands sccmCommands )
		{
			Argument.NotNull ( sccmCommands, nameof ( sccmCommands ) );
			if ( verbose )
				Logging.WriteLog ( Resources.GettingEmailClient );

			if ( settings == null )
				settings = sccmCommands.FindEmailSettings ();

			if ( settings == null )
			{
				if ( verbose )
					Logging.WriteLog ( Resources.MustConfigureSMTPServer );

				return ( null, null );
			} // if

			// Both flags must be true; if either is false, this stops with (null, null).
			if ( !settings.EnableSmtpSetting || !settings.Enabled )
			{
				if ( verbose )
					Logging.WriteLog ( Resources.EmailNotificationsDisabled_1, settings.Name );

				return ( null, null );
			} // if

			var server = settings.ServerFqdn;
			// A port of 0 fails the check below, as does an empty or whitespace server name.
			var port = (int) settings.Port;
			if ( string.IsNullOrWhiteSpace ( server ) || port <= 0 )
			{
				if ( verbose )
					Logging.WriteLog ( Resources.EmailServerOrPortInvalid_2, server, port );

				return ( null, null );
			} // if

			// do not support old credentials (setting.AuthenticateWithCredential)
			if ( settings.AuthenticationMethod != AuthenticationMethod.Take_the_From_address_account )
			{
				if ( verbose )
					Logging.WriteLog ( Resources.UnsupportedEmailAuthenticationMethod_1, settings.AuthenticationMethod.ToString () );

				return ( null, null );
			} // if

			var sendFrom = settings.SendFrom;
			if ( string.IsNullOrWhiteSpace ( sendFrom ) )
			{
				if ( verbose )
					Logging.WriteLog ( Resources.NoEmailSenderAddress );

				return ( null, null );
			} // if
			
			if ( verbose )
				Logging.WriteLog ( Resources.ConnectingToEmailClient );

			SmtpClient client = null;
			try
			{
				// No credentials are set on the client here; the sender address is returned
				// alongside it.
				client = new SmtpClient ( server, port );
				return ( client, sendFrom );
			} // try
			catch
			{
				client?.Dispose ();
				throw;
			} // catch
		} // GetEmailClient

		public static void SendEmail ( SmtpClient client, EmailMessage message, string sender )
		{
			Argument.NotNull ( client, nameof ( client ) );
			Argument.NotNull ( message, nameof ( message ) );
			Argument.NotNull ( sender, nameof ( sender ) );

			MailMessage mail = null;
			try
			{
				mail = new MailMessage ();
				mail.From = new MailAddress ( sender );
				mail.Subject = message.Subject;
				mail.Body = message.Body;
				// Recipients are added in list order; an empty list adds none.
				foreach ( var recipient in message.To )
					mail.To.Add ( recipient );

				Logging.WriteLog ( Resources.SendingEmail );
				client.Send ( mail );
				Logging.WriteLog ( Resources.EmailSent );
			} // try
			catch ( Exception ex )
			{
				// Logs the failure and rethrows, so the finally block still disposes both the
				// message and the client.
				Logging.WriteLog ( Resources.ErrorSendingEmail_1, ex.Message );
				throw;
			} // catch
			finally
			{
				client?.Dispose ();
				mail?.Dispose ();
			} // finally
		} // SendEmail
	} // EmailHandler
}
