// Part of the site controller stand-in: clearing a controller alert, and the site's mailer for a
// test of an alert e-mail notification group. The mailer really tries to deliver the test through
// the SMTP server of the site's SMTP settings (System.Net.Mail) and reports what it met.
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.smtp;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// How long the test mail may take (connect, talk, send), in milliseconds.
        /// </summary>
        private const int TestMailTimeoutMs = 5000;

        /// <summary>
        /// An active alert is cleared and acknowledged; one the site does not hold is refused.
        /// </summary>
        private NtiNetMsg HandleAlertClearRequest(NtiConnection con, NtiNetMsg request)
        {
            NnmAlertClearRequest req = (NnmAlertClearRequest)request;
            if (!site.ClearControllerAlert(req.FaultIndex))
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_VALIDATION_ERROR);
            }
            return new NnmAck();
        }

        /// <summary>
        /// The request is acknowledged at once; the mailer then tries the test mail on its own
        /// thread and reports the outcome in an NnmAlertNotificationTestResponse.
        /// </summary>
        private NtiNetMsg HandleAlertNotificationTestRequest(NtiConnection con, NtiNetMsg request)
        {
            NnmAlertNotificationTestRequest req = (NnmAlertNotificationTestRequest)request;
            if (req.TestNotificationGroup == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_ERROR_PARSING_MESSAGE);
            }

            // The ack goes out before the mailer can answer, so the client sees them in order.
            NnmAck ack = new NnmAck();
            ack.MessageId = new Tuuid((byte[])request.MessageId.val.Clone());
            con.Send(ack);

            NtiSmtpSettings smtp = site.CopySmtp();
            NtiFaultNotificationGroup group = req.TestNotificationGroup;
            Task.Factory.StartNew(() =>
            {
                NnmAlertNotificationTestResponse resp = SendTestMail(smtp, group);
                Console.WriteLine("Test mail: {0}", resp.FailureType);
                if (con.IsConnected)
                {
                    con.Send(resp);
                }
            });
            return null;
        }

        /// <summary>
        /// Tries to send the test mail of a group with these settings; the log tells each step.
        /// </summary>
        private static NnmAlertNotificationTestResponse SendTestMail(NtiSmtpSettings smtp, NtiFaultNotificationGroup group)
        {
            NnmAlertNotificationTestResponse resp = new NnmAlertNotificationTestResponse();
            StringBuilder log = new StringBuilder();
            string[] recipients = group.EmailRecipientsArr.Select(r => r.Trim()).Where(r => r.Length > 0).ToArray();

            if (string.IsNullOrEmpty(smtp.SmtpHostName))
            {
                log.AppendLine("No SMTP server is configured.");
                resp.FailureType = NtiSmtpFailureTypes.NO_CONFIGURATION;
            }
            else if (string.IsNullOrEmpty(group.FromAddress))
            {
                log.AppendLine("The group has no sender address.");
                resp.FailureType = NtiSmtpFailureTypes.ADDRESS_FAILED;
            }
            else if (recipients.Length == 0)
            {
                log.AppendLine("The group has no recipients.");
                resp.FailureType = NtiSmtpFailureTypes.RecipientNotSet;
            }
            else
            {
                log.AppendLine(string.Format("Connecting to {0}:{1}{2}{3}.", smtp.SmtpHostName, smtp.SmtpPort,
                    smtp.IsSslConnection || smtp.IsTlsConnection ? " with SSL/TLS" : "",
                    smtp.SmtpAuthRequired ? " as " + smtp.SmtpAuthUsername : ""));
                resp.FailureType = Deliver(smtp, group, recipients, log);
            }

            resp.EmailLog = log.ToString();
            return resp;
        }

        private static NtiSmtpFailureTypes Deliver(NtiSmtpSettings smtp, NtiFaultNotificationGroup group, string[] recipients, StringBuilder log)
        {
            MailMessage mail;
            try
            {
                mail = new MailMessage { From = new MailAddress(group.FromAddress) };
                foreach (string recipient in recipients)
                {
                    mail.To.Add(new MailAddress(recipient));
                }
            }
            catch (FormatException ex)
            {
                log.AppendLine(ex.Message);
                return NtiSmtpFailureTypes.PARSING_FAILED;
            }

            mail.Subject = group.EmailSubjectPrefix;
            StringBuilder body = new StringBuilder("This is a test of the alert notification group \"" + group.Title + "\".");
            foreach (var name in group.LocalizedAlertNames.OrderBy(n => n.Key))
            {
                body.AppendLine().Append("Trigger: ").Append(name.Value);
            }
            mail.Body = body.ToString();

            SmtpClient client = new SmtpClient(smtp.SmtpHostName, smtp.SmtpPort)
            {
                DeliveryMethod = SmtpDeliveryMethod.Network,
                EnableSsl = smtp.IsSslConnection || smtp.IsTlsConnection,
                Timeout = TestMailTimeoutMs
            };
            if (smtp.SmtpAuthRequired)
            {
                client.Credentials = new NetworkCredential(smtp.SmtpAuthUsername, smtp.SmtpAuthPassword);
            }

            Task send = Task.Factory.StartNew(() => client.Send(mail));
            try
            {
                // The connect itself may not heed the client's timeout: give up waiting here too.
                if (!send.Wait(TestMailTimeoutMs + 1000))
                {
                    log.AppendLine("The SMTP server did not answer in time.");
                    return NtiSmtpFailureTypes.SEND_TIMEOUT;
                }
                log.AppendLine(string.Format("Sent to {0} recipient(s).", recipients.Length));
                client.Dispose();
                mail.Dispose();
                return NtiSmtpFailureTypes.NONE;
            }
            catch (AggregateException aggregate)
            {
                client.Dispose();
                mail.Dispose();
                Exception ex = aggregate.InnerException;
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    log.AppendLine(e.Message);
                }
                return Classify(ex);
            }
        }

        /// <summary>
        /// The failure type of what the send threw.
        /// </summary>
        private static NtiSmtpFailureTypes Classify(Exception ex)
        {
            SmtpFailedRecipientException recipient = ex as SmtpFailedRecipientException;
            if (recipient != null)
            {
                switch (recipient.StatusCode)
                {
                    case SmtpStatusCode.MailboxBusy:
                        return NtiSmtpFailureTypes.MailboxBusy;
                    case SmtpStatusCode.MailboxUnavailable:
                        return NtiSmtpFailureTypes.MailboxUnavailable;
                    default:
                        return NtiSmtpFailureTypes.ADDRESS_FAILED;
                }
            }

            SmtpException smtpEx = ex as SmtpException;
            if (smtpEx != null)
            {
                if (smtpEx.InnerException is AuthenticationException)
                {
                    return NtiSmtpFailureTypes.SSL_CONN_FAILED;
                }
                switch (smtpEx.StatusCode)
                {
                    case SmtpStatusCode.ClientNotPermitted:
                    case SmtpStatusCode.MustIssueStartTlsFirst:
                        return NtiSmtpFailureTypes.AUTHENTICATION_FAILED;
                    case SmtpStatusCode.MailboxBusy:
                        return NtiSmtpFailureTypes.MailboxBusy;
                    case SmtpStatusCode.MailboxUnavailable:
                        return NtiSmtpFailureTypes.MailboxUnavailable;
                    default:
                        return NtiSmtpFailureTypes.SEND_FAILED;
                }
            }

            return ex is AuthenticationException ? NtiSmtpFailureTypes.SSL_CONN_FAILED : NtiSmtpFailureTypes.UNKNOWN;
        }
    }
}
