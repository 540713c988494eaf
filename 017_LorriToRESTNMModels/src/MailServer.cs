/*
 * Serializable SMTP sending settings: server name and port, sender address, flags for SSL,
 * asynchronous sending and authentication, optional Credentials, and an SmtpDeliveryMethod with a
 * directory for file-based delivery.
 */
using System.Net.Mail;

namespace LorriTo.REST.NM.Models
{
    [System.Serializable]
    public class MailServer
    {
        public MailServer()
        {
            Name = "";
            // Defaults are ID -1, port 25 (the standard SMTP port) and Network delivery, and Creds
            // stays null until it is set.
            ID = -1;
            Server = "";
            Port = 25;
            SenderEmail = "";
            UseSSL = false;
            SendAsync = false;
            UseAuth = false;
            Creds = null;
            DeliveryMethod = SmtpDeliveryMethod.Network;
            DeliveryDirectory = "";
        }

        public string Name { get; set; }
        public int ID { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string SenderEmail { get; set; }
        public bool UseSSL { get; set; } 
        public bool SendAsync { get; set; }
        public bool UseAuth { get; set; }
        public App.Credentials Creds { get; set; }
        public SmtpDeliveryMethod DeliveryMethod { get; set; }
        public string DeliveryDirectory { get; set; }
    }
}
