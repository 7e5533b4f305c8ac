/*
 * Builds one HTML MailMessage per call and sends it over SMTP with SSL. Host, port and credentials
 * are read from appSettings on every send, so a config change applies to the next call. The sender
 * address and name are fixed per instance by the constructor.
 */
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// Sends the program's e-mails (contracts, payment notices) through the Amazon SES SMTP interface.
    /// Host, port and credentials are appSettings of the start: SesSmtpHost, SesSmtpPort, SesSmtpUser, SesSmtpPassword.
    /// </summary>
    public class AmazonSES
    {
        private readonly string m_from_email;
        private readonly string m_from_name;

        public AmazonSES(string fromEmail, string fromName)
        {
            m_from_email = fromEmail;
            m_from_name = fromName;
        }

        /// <summary>
        /// to may be one address or a comma-separated list, which MailAddressCollection.Add parses.
        /// replyTo is added only when it is non-empty.
        /// </summary>
        public void sendTo(string to, string replyTo, string subject, string htmlBody, Stream attachment, string attachmentName)
        {
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(m_from_email, m_from_name);
                message.To.Add(to);
                if (!string.IsNullOrEmpty(replyTo))
                    message.ReplyToList.Add(replyTo);
                message.Subject = subject;
                message.Body = htmlBody;
                message.IsBodyHtml = true;
                if (attachment != null)
                {
                    // Rewinds the stream so content the caller has just written is attached in
                    // full; the stream must therefore be seekable.
                    attachment.Position = 0;
                    // Disposing the message at the end of the using block also disposes this
                    // attachment, and with it the caller's stream.
                    message.Attachments.Add(new Attachment(attachment, attachmentName));
                }

                int port;
                // A missing or unparsable SesSmtpPort leaves port at 0, so 587 is used; for
                // example "abc" gives 587 and "2587" gives 2587.
                int.TryParse(ConfigurationManager.AppSettings["SesSmtpPort"], out port);
                using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SesSmtpHost"], port > 0 ? port : 587))
                {
                    client.EnableSsl = true;
                    client.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["SesSmtpUser"], ConfigurationManager.AppSettings["SesSmtpPassword"]);
                    client.Send(message);
                }
            }
        }
    }
}
