/*
 * Sends one email asynchronously over SMTP with SSL, using the static settings for the server,
 * port and credentials. The user name also serves as the sender address. Completion is reported
 * through the callback, and so is any exception thrown during setup, which arrives as cancelled
 * AsyncCompletedEventArgs carrying the exception.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.ComponentModel;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class SimpleEmailSender
{
	public struct EmailSettings
	{
		public string STMPClient;
		public int SMTPPort;
		public string UserName;
		public string UserPass;
	}

	/// <summary>
	/// The defaults are empty strings and port zero, so these shared public settings are meant to
	/// be assigned before Send is called.
	/// </summary>
	public static SimpleEmailSender.EmailSettings emailSettings = new SimpleEmailSender.EmailSettings
	{
		STMPClient = string.Empty,
		SMTPPort = 0,
		UserName = string.Empty,
		UserPass = string.Empty
	};

	public static void Send(string to, string subject, string body, string attachFile, Action<object, AsyncCompletedEventArgs> callback)
	{
		try
		{
			SmtpClient smtpClient = new SmtpClient(emailSettings.STMPClient, emailSettings.SMTPPort);
			smtpClient.EnableSsl = true;
			smtpClient.Credentials = new NetworkCredential(emailSettings.UserName, emailSettings.UserPass);
			// Sets a process-wide ServicePointManager callback that accepts a certificate only
			// when there are no SSL policy errors, and it is reassigned on every Send.
			ServicePointManager.ServerCertificateValidationCallback = delegate (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
			{
				return sslPolicyErrors == SslPolicyErrors.None;
			};
			MailMessage mailMessage = new MailMessage(emailSettings.UserName, to);
			mailMessage.Subject = subject;
			mailMessage.Body = body;
			// The file is attached only when the path is non-null, non-empty and exists; otherwise
			// the mail is sent without it.
			if (attachFile != null && !attachFile.Equals(string.Empty) && File.Exists(attachFile))
			{
				mailMessage.Attachments.Add(new Attachment(attachFile));
			}
			smtpClient.SendCompleted += new SendCompletedEventHandler(callback.Invoke);
			smtpClient.SendAsync(mailMessage, string.Empty);
		}
		catch (Exception ex)
		{
			AsyncCompletedEventArgs arg = new AsyncCompletedEventArgs(ex, true, string.Empty);
			callback(string.Empty, arg);
		}
	}
}
