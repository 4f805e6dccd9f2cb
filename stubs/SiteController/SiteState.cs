using System;
using System.Collections.Generic;
using System.Linq;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.auth;
using SytaDor.smtp;
using Trident;

namespace SiteController
{
    /// <summary>
    /// One site's state held in memory, in the project's own record types, seeded from the data
    /// file. Request handlers read and change it while holding SyncRoot.
    /// </summary>
    public partial class SiteState
    {
        public readonly object SyncRoot = new object();

        public SiteInfo Info;

        /// <summary>
        /// Login accounts with their passwords encrypted as the client sends them.
        /// </summary>
        public List<NtiUserRoleI18N> Accounts = new List<NtiUserRoleI18N>();

        /// <summary>
        /// The subscriber registry: units (NtiSu) and groups (NtiGroup).
        /// </summary>
        public List<NtiUnitRecord> UnitRecords = new List<NtiUnitRecord>();

        public NtiSiteList Sites = new NtiSiteList();

        public NtiSmtpSettings Smtp = new NtiSmtpSettings();

        public NtiAlarmsAlertsContainer ControllerAlerts = new NtiAlarmsAlertsContainer();

        public List<NtiRepeaterAlarm> RepeaterAlarms = new List<NtiRepeaterAlarm>();

        public static SiteState Load(string path)
        {
            return FromFile(SiteFile.Read(path));
        }

        public static SiteState FromFile(SiteFile file)
        {
            SiteState state = new SiteState();
            state.Info = file.Info ?? new SiteInfo();

            foreach (AccountEntry account in file.Accounts)
            {
                state.Accounts.Add(new NtiUserRoleI18N
                {
                    Username = account.Username,
                    EncryptedPassword = ByteShift.EncryptPasswordUtf8(account.Password),
                    UserType = account.Role,
                    EncodeType = RoleEncodingType.Utf8,
                    ModifiedDate = DateTime.Now
                });
            }

            foreach (UnitEntry unit in file.Units)
            {
                NtiSu su = new NtiSu
                {
                    MultiGroupId = unit.MultiGroupId,
                    EmergencyRevertGroupId = unit.EmergencyRevertGroupId,
                    TimeStamp = JavaTimeNow()
                };
                state.UnitRecords.Add(Fill(su, unit));
            }

            foreach (UnitEntry group in file.Groups)
            {
                NtiGroup grp = new NtiGroup { TimeStamp = JavaTimeNow() };
                state.UnitRecords.Add(Fill(grp, group));
            }

            foreach (SiteEntry entry in file.MultiSite)
            {
                NtiSite site = new NtiSite
                {
                    Alias = entry.Alias,
                    NetworkId = entry.NetworkId,
                    SiteId = entry.SiteId,
                    Note = entry.Note,
                    IP = System.Net.IPAddress.Parse(entry.IPAddress).GetAddressBytes(),
                    IPPort = entry.IPPort,
                    SiteKey = entry.SiteKey
                };
                if (!string.IsNullOrEmpty(entry.UID))
                {
                    site.UID = new Tuuid(Guid.Parse(entry.UID));
                }
                for (int i = 0; i < entry.Neighbors.Length && i < NtiSite.MAX_NEIGHBOR_SITES; i++)
                {
                    site.NEIGHBOR_SITES[i] = entry.Neighbors[i];
                }
                state.Sites.Add(site);
            }

            SmtpEntry smtp = file.Smtp ?? new SmtpEntry();
            state.Smtp = new NtiSmtpSettings
            {
                SmtpHostName = smtp.HostName,
                SmtpPort = smtp.Port,
                SmtpAuthRequired = smtp.AuthRequired,
                SmtpAuthUsername = smtp.AuthUsername,
                SmtpAuthPassword = smtp.AuthPassword,
                IsSslConnection = smtp.Ssl,
                IsTlsConnection = smtp.Tls
            };

            AlertsEntry alerts = file.Alerts ?? new AlertsEntry();
            state.ControllerAlerts = new NtiAlarmsAlertsContainer(alerts.ControllerAlerts);
            foreach (RepeaterEntry repeater in alerts.Repeaters)
            {
                NtiRepeaterAlarm alarm = new NtiRepeaterAlarm { RepeaterId = repeater.Id };
                alarm.RepeaterAlarms.SetFlags(repeater.Alarms.ToList());
                state.RepeaterAlarms.Add(alarm);
            }

            state.SeedAirLog();
            state.SeedConfig();
            state.SeedNotificationGroups(file);
            state.SeedRegistry(file);
            return state;
        }

        /// <summary>
        /// The account with this user name (names compare without case, as the client's own
        /// account list does), or null.
        /// </summary>
        public NtiUserRoleI18N FindAccount(string username)
        {
            if (username == null)
            {
                return null;
            }
            return Accounts.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when the user exists and the encrypted password the client sent is its password.
        /// </summary>
        public bool CheckPassword(string username, string encryptedPassword)
        {
            NtiUserRoleI18N account = FindAccount(username);
            return account != null
                && !string.IsNullOrEmpty(encryptedPassword)
                && string.Equals(account.EncryptedPassword, encryptedPassword, StringComparison.Ordinal);
        }

        private static NtiUnitRecord Fill(NtiUnitRecord record, UnitEntry entry)
        {
            record.Id = entry.Id;
            record.Alias = entry.Alias;
            record.Notes = entry.Notes;
            record.Priority = entry.Priority;
            record.SetDisabled(entry.Disabled);
            return record;
        }

        /// <summary>
        /// Milliseconds since 1970, the record time stamps' unit.
        /// </summary>
        private static ulong JavaTimeNow()
        {
            return (ulong)((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerMillisecond);
        }
    }
}
