/*
 * Sends mail through one of three SMTP setups chosen by EmailProvider. The two lower overloads
 * build an HTML message from plain text and always send it through the Exchange setup, so only the
 * first overload reaches the other providers.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Net;
using System.Security;

namespace Utilities.DorveTo
{
    public static class EmailUtilities
    {
        public static void SendEmail(MailMessage email, EmailProvider emailProvider = EmailProvider.Exchange,
                                     string user = null, string password = null)
        {
            SmtpClient client;
            
            switch (emailProvider)
            {
                // Authenticates with the Windows credentials of the current process.
                case EmailProvider.Exchange:
                    var pass = "<password>".ToCharArray();
                    SecureString secureString;
                    unsafe
                    {
                        fixed (char* passwordPointer = pass)
                        {
                            secureString = new SecureString(passwordPointer, pass.Length); 
                        }
                    }
                    secureString.Dispose();

                    client = new SmtpClient
                    {
                        Host = "192.168.2.3",
                        Port = 25,
                        UseDefaultCredentials = true,
                    };
                    break;
                // Sends with no credentials and no SSL, on port 25.
                case EmailProvider.Netvision:
                    client = new SmtpClient
                        {
                            Host = "mailgw.netvision.net.il",
                            Port = 25,
                            DeliveryMethod = SmtpDeliveryMethod.Network,
                        };
                    break;
                // Both user and password are required, and a missing one throws before any
                // connection is made; the session uses SSL on port 587.
                case EmailProvider.Gmail:
                    if(string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
                    {
                        throw new ApplicationException("User name or password is not set or valid!");
                    }

                    client = new SmtpClient
                        {
                            Host = "smtp.gmail.com",
                            Port = 587,
                            EnableSsl = true,
                            Credentials = new NetworkCredential(user, password),
                        };
                    break;
                default:
                    throw new ApplicationException("Unknown email provider: " + emailProvider);
            }
            
            // Send blocks until the server accepts the message and throws SmtpException on
            // failure.
            using (client)
            {
                client.Send(email);
            }
        }

        /// <summary>
        /// Newlines become &lt;br /&gt; because the body is marked as HTML, so with Windows
        /// newlines "a\r\nb" becomes "a&lt;br /&gt;b", while a lone "\n" is left unchanged. The
        /// message is disposed once sending returns or throws.
        /// </summary>
        public static void SendEmail(MailAddress from, MailAddress to, string subject, string body)
        {
            using (MailMessage email = new MailMessage(from, to))
            {
                email.Subject = subject;
                email.Body = body.Replace(Environment.NewLine, "<br />");
                email.IsBodyHtml = true;

                SendEmail(email, EmailProvider.Exchange);
            }
        }

        /// <summary>
        /// Uses a fixed no-reply sender.
        /// </summary>
        public static void SendEmail(MailAddress to, string subject, string body)
        {
            MailAddress from = new MailAddress("DoNotReply@notifications.example", "Zalvetor");
            SendEmail(from, to, subject, body);
        }
    }

}
