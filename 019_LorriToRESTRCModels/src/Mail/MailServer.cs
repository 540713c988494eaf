/*
 * Holds the settings of one SMTP server and sends HTML mail with them. sendEmail builds a UTF-8
 * HTML message and an SmtpClient from the properties. It then either sends synchronously, where a
 * failure throws, or asynchronously, where a failure is logged in the completion handler.
 * sendEmailForError wraps a message and an exception into an HTML report and sends it through
 * sendEmail, logging any failure instead of throwing.
 */
using System;
using System.Net;
using System.Net.Mail;
using LorriTo.REST.RC.Models.Logging;
using LorriTo.REST.RC.Resources;

namespace LorriTo.REST.RC.Models.Mail
{
    /// <summary>
    /// The SMTP server an import job reports its errors to, with the sending (settings after the
    /// notification models' MailServer, sending after their mail code).
    /// </summary>
    [Serializable]
    public class MailServer
    {
        /// <summary>
        /// The defaults are no id (-1), port 25, a 100000 ms (100 s) timeout, network delivery, and
        /// no SSL, authentication or async sending. A new empty credential keeps Creds from being
        /// null.
        /// </summary>
        public MailServer()
        {
            Name = "";
            ID = -1;
            Server = "";
            Port = 25;
            SenderEmail = "";
            RecipientEmail = "";
            Timeout = 100000;
            UseSSL = false;
            SendAsync = false;
            UseAuth = false;
            Creds = new Security.Credential();
            DeliveryMethod = SmtpDeliveryMethod.Network;
            DeliveryDirectory = "";
        }

        public string Name { get; set; }
        public int ID { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string SenderEmail { get; set; }
        public string RecipientEmail { get; set; }
        /// <summary>Milliseconds.</summary>
        public int Timeout { get; set; }
        public bool UseSSL { get; set; }
        public bool SendAsync { get; set; }
        public bool UseAuth { get; set; }
        public Security.Credential Creds { get; set; }
        public SmtpDeliveryMethod DeliveryMethod { get; set; }
        /// <summary>
        /// This is handed to the client as its pickup directory, which SmtpClient uses when
        /// DeliveryMethod is SpecifiedPickupDirectory.
        /// </summary>
        public string DeliveryDirectory { get; set; }

        /// <summary>
        /// Sends body (HTML) to RecipientEmail; a failed synchronous send throws.
        /// </summary>
        public void sendEmail(string body)
        {
            MailMessage msg = new MailMessage(SenderEmail, RecipientEmail, mailServer.rcSubject, body) { IsBodyHtml = true, BodyEncoding = System.Text.Encoding.UTF8 };
            SmtpClient client = new SmtpClient(Server, Port)
            {
                EnableSsl = UseSSL,
                Timeout = Timeout,
                DeliveryMethod = DeliveryMethod,
                PickupDirectoryLocation = DeliveryDirectory,
                Credentials = UseAuth ? new NetworkCredential(Creds.un, Creds.pw) : null,
            };
            // In async mode the method returns before delivery, so the message and the client must
            // outlive it. The completion handler disposes both, and a send error is only logged,
            // never thrown to the caller.
            if (SendAsync)
            {
                client.SendCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        Logger.writeLog(mailServer.failSendMailAsync, e.Error, MessageSource.MailServer);
                    }
                    msg.Dispose();
                    client.Dispose();
                };
                client.SendAsync(msg, null);
            }
            else
            {
                // Synchronous sends dispose the message and the client on the way out, also when
                // Send throws.
                using (msg)
                using (client)
                {
                    client.Send(msg);
                }
            }
        }

        /// <summary>
        /// Mails an error report; it is called from catch blocks, so it never throws: failures go to the
        /// mail-server log.
        /// </summary>
        public void sendEmailForError(string message, Exception ex)
        {
            // The body starts as the raw message, so if building the HTML fails the unformatted
            // text is still mailed.
            string body = message;
            try
            {
                // The message and the exception text are HTML-encoded so that angle brackets show
                // as text. A null exception gives an empty paragraph, and line breaks in the stack
                // trace become <BR/>.
                body = $"<H1>{mailServer.rcHeaderMessage}</H1><P>{WebUtility.HtmlEncode(message)}</P><P>{WebUtility.HtmlEncode(ex?.ToString() ?? "").Replace(Environment.NewLine, "<BR/>")}</P>";
            }
            catch (Exception cex)
            {
                Logger.writeLog(mailServer.failConvertError, cex, MessageSource.MailServer);
            }
            try
            {
                sendEmail(body);
            }
            catch (Exception sex)
            {
                Logger.writeLog(mailServer.failSendMail, sex, MessageSource.MailServer);
            }
        }
    }
}
