// Part of the site controller stand-in: the site's active alerts (cleared on request), its SMTP
// settings and its alert e-mail notification groups, as the site's configuration file holds them
// (globalConfig/SmtpSettings and globalConfig/AlertNotificationGroups), written and read through
// the project's own adapters.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using SytaDor.AlertsAlarms;
using SytaDor.Configuration.Adapters;
using SytaDor.smtp;

namespace SiteController
{
    public partial class SiteState
    {
        /// <summary>
        /// The most notification groups a site keeps, and the most recipients of one group.
        /// </summary>
        public const int MaxNotificationGroups = 5;
        public const int MaxRecipientsPerGroup = 20;

        public List<NtiFaultNotificationGroup> NotificationGroups = new List<NtiFaultNotificationGroup>();

        /// <summary>
        /// Takes the notification groups of the data file.
        /// </summary>
        public void SeedNotificationGroups(SiteFile file)
        {
            foreach (NotificationGroupEntry entry in file.AlertNotifications)
            {
                NtiFaultNotificationGroup group = new NtiFaultNotificationGroup
                {
                    Title = entry.Title,
                    FromAddress = entry.FromAddress,
                    EmailRecipients = entry.Recipients,
                    EmailSubjectPrefix = entry.SubjectPrefix,
                    IsEnabled = entry.Enabled,
                    Triggers = new NtiAlarmsAlertsContainer(entry.Triggers.ToList())
                };
                NotificationGroups.Add(group);
            }
        }

        /// <summary>
        /// Clears an active controller alert: false when the site does not hold that alert.
        /// </summary>
        public bool ClearControllerAlert(int alertIndex)
        {
            if (!ControllerAlerts.IsFlagSet(alertIndex))
            {
                return false;
            }
            ControllerAlerts.SetFlag(alertIndex, false);
            return true;
        }

        /// <summary>
        /// A copy of the SMTP settings (the test mail is sent outside the lock with these).
        /// </summary>
        public NtiSmtpSettings CopySmtp()
        {
            return new NtiSmtpSettings
            {
                SmtpHostName = Smtp.SmtpHostName ?? "",
                SmtpPort = Smtp.SmtpPort,
                SmtpAuthRequired = Smtp.SmtpAuthRequired,
                SmtpAuthUsername = Smtp.SmtpAuthUsername ?? "",
                SmtpAuthPassword = Smtp.SmtpAuthPassword ?? "",
                IsSslConnection = Smtp.IsSslConnection,
                IsTlsConnection = Smtp.IsTlsConnection
            };
        }

        /// <summary>
        /// Adds the SmtpSettings section, made from a copy of the settings, to a configuration
        /// document.
        /// </summary>
        public void WriteSmtp(XDocument config)
        {
            new ConfigAdapterSmtp(CopySmtp()).SaveToXml(CancellationToken.None, config);
        }

        /// <summary>
        /// Takes the SMTP settings from an uploaded configuration document when it holds an
        /// SmtpSettings section. The site refuses a port out of range: false, nothing changed.
        /// </summary>
        public bool ReadSmtp(XDocument config)
        {
            XElement global = config.Element("globalConfig");
            if (global == null || global.Element("SmtpSettings") == null)
            {
                return true;
            }

            ConfigAdapterSmtp adapter = new ConfigAdapterSmtp();
            adapter.LoadFromXml(CancellationToken.None, config);
            if (adapter.SmtpSettings.SmtpPort < 0 || adapter.SmtpSettings.SmtpPort > 65535)
            {
                return false;
            }
            Smtp = adapter.SmtpSettings;
            return true;
        }

        /// <summary>
        /// Adds the AlertNotificationGroups section, made from copies of the groups, to a
        /// configuration document.
        /// </summary>
        public void WriteNotificationGroups(XDocument config)
        {
            List<NtiFaultNotificationGroup> copies = NotificationGroups.Select(g => new NtiFaultNotificationGroup
            {
                Title = g.Title,
                FromAddress = g.FromAddress,
                EmailRecipients = g.EmailRecipients,
                EmailSubjectPrefix = g.EmailSubjectPrefix,
                IsEnabled = g.IsEnabled,
                Triggers = new NtiAlarmsAlertsContainer(g.Triggers.Flags),
                LocalizedAlertNames = new Dictionary<int, string>(g.LocalizedAlertNames)
            }).ToList();
            new ConfigAdapterAlertNotifications(copies).SaveToXml(CancellationToken.None, config);
        }

        /// <summary>
        /// Takes the notification groups from an uploaded configuration document when it holds an
        /// AlertNotificationGroups section. The site refuses more groups or recipients than it
        /// keeps: false, nothing changed.
        /// </summary>
        public bool ReadNotificationGroups(XDocument config)
        {
            XElement global = config.Element("globalConfig");
            if (global == null || global.Element("AlertNotificationGroups") == null)
            {
                return true;
            }

            ConfigAdapterAlertNotifications adapter = new ConfigAdapterAlertNotifications();
            adapter.LoadFromXml(CancellationToken.None, config);
            List<NtiFaultNotificationGroup> groups = adapter.NotificationList;
            if (groups.Count > MaxNotificationGroups
                || groups.Any(g => g.EmailRecipientsArr.Count(r => r.Trim().Length > 0) > MaxRecipientsPerGroup))
            {
                return false;
            }
            NotificationGroups = groups;
            return true;
        }
    }

    /// <summary>
    /// An alert e-mail notification group of the data file.
    /// </summary>
    public class NotificationGroupEntry
    {
        [XmlAttribute] public string Title = "";
        [XmlAttribute] public string FromAddress = "";
        /// <summary>Recipients separated by ';'.</summary>
        [XmlAttribute] public string Recipients = "";
        [XmlAttribute] public string SubjectPrefix = "";
        [XmlAttribute] public bool Enabled = true;
        /// <summary>The controller alerts (1-based indexes) that trigger it, space separated.</summary>
        [XmlAttribute] public int[] Triggers = new int[0];
    }
}
