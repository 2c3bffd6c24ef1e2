using System.Net.Mail;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Sends mail through the configured SMTP server from the configured address.
	/// </summary>
	public class Emailer
	{
		public Emailer()
		{
		}

		public void Send(string emailAddress, string subject, string body)
		{
			Configuration configuration = Configuration.Instance;
			using (SmtpClient client = new SmtpClient(configuration.SmtpServer))
			{
				client.Send(new MailMessage(configuration.FromEmailAddress, emailAddress, subject, body));
			}
		}

		public void SendTestMessage(string emailAddress)
		{
			Send(emailAddress, "Test message", "This test message shows that the vault can send e-mail.");
		}
	}
}
