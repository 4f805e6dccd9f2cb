using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SytaDor;
using SytaDor.Failover;

namespace SiteController
{
    /// <summary>
    /// The data file (site.xml) that seeds the site's state, read with XmlSerializer. It holds
    /// plain values; SiteState turns them into the project's own records.
    /// </summary>
    [XmlRoot("Site")]
    public class SiteFile
    {
        public SiteInfo Info = new SiteInfo();

        [XmlArray("Accounts"), XmlArrayItem("Account")]
        public List<AccountEntry> Accounts = new List<AccountEntry>();

        [XmlArray("Units"), XmlArrayItem("Unit")]
        public List<UnitEntry> Units = new List<UnitEntry>();

        [XmlArray("Groups"), XmlArrayItem("Group")]
        public List<UnitEntry> Groups = new List<UnitEntry>();

        [XmlArray("MultiGroups"), XmlArrayItem("MultiGroup")]
        public List<UnitEntry> MultiGroups = new List<UnitEntry>();

        [XmlArray("MultiSite"), XmlArrayItem("Site")]
        public List<SiteEntry> MultiSite = new List<SiteEntry>();

        public SmtpEntry Smtp = new SmtpEntry();

        public AlertsEntry Alerts = new AlertsEntry();

        [XmlArray("AlertNotifications"), XmlArrayItem("Group")]
        public List<NotificationGroupEntry> AlertNotifications = new List<NotificationGroupEntry>();

        public static SiteFile Read(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SiteFile));
            using (FileStream stream = File.OpenRead(path))
            {
                return (SiteFile)serializer.Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// What the controller reports about itself in NnmNtiInfoResp, plus the network manager
    /// version it recommends at login (empty: none).
    /// </summary>
    public class SiteInfo
    {
        [XmlAttribute] public int NetworkId = 1;
        [XmlAttribute] public int SiteId = 1;
        [XmlAttribute] public int CcId = 1;
        /// <summary>Control channels, space separated.</summary>
        [XmlAttribute] public int[] CcList = new int[0];
        /// <summary>Firmware version as the client compares it (1.4.510 = 1117094150654).</summary>
        [XmlAttribute] public ulong NtiVersion = 1117094150654;
        [XmlAttribute] public string NtiKey = "";
        [XmlAttribute] public ulong Reboots;
        [XmlAttribute] public int VersionType;
        [XmlAttribute] public FailoverRole Role = FailoverRole.Primary;
        [XmlAttribute] public FailoverState State = FailoverState.Active;
        [XmlAttribute] public string WindRiverVersion = "";
        [XmlAttribute] public NnmNtiInfoResp.HwPlatformType HwPlatform = NnmNtiInfoResp.HwPlatformType.DA_682;
        [XmlAttribute] public int MaxTrafficSlots;
        [XmlAttribute] public int FgpsReportChannelsEnabled;
        [XmlAttribute] public string NetworkManagerVersion = "";
        /// <summary>Whether the site is licensed to be networked with other sites (multisite).</summary>
        [XmlAttribute] public bool NetworkingEnabled = true;
    }

    /// <summary>
    /// A login account. The password is written plain here; the site keeps it encrypted as the
    /// client sends it.
    /// </summary>
    public class AccountEntry
    {
        [XmlAttribute] public string Username = "";
        [XmlAttribute] public string Password = "";
        [XmlAttribute] public SytaDor.UserRole.UserRolesEnum Role = SytaDor.UserRole.UserRolesEnum.Monitor;
    }

    /// <summary>
    /// A subscriber unit or a group of the registry.
    /// </summary>
    public class UnitEntry
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public string Alias = "";
        [XmlAttribute] public string Notes = "";
        [XmlAttribute] public int Priority;
        [XmlAttribute] public bool Disabled;
        /// <summary>Units only: the multigroup and the emergency revert group.</summary>
        [XmlAttribute] public int MultiGroupId;
        [XmlAttribute] public int EmergencyRevertGroupId;
    }

    /// <summary>
    /// A row of the multisite table. An empty UID gets a new one at load.
    /// </summary>
    public class SiteEntry
    {
        [XmlAttribute] public string Alias = "";
        [XmlAttribute] public int NetworkId;
        [XmlAttribute] public int SiteId;
        [XmlAttribute] public string Note = "";
        [XmlAttribute] public string IPAddress = "127.0.0.1";
        [XmlAttribute] public int IPPort = 45000;
        [XmlAttribute] public string SiteKey = "0";
        [XmlAttribute] public string UID = "";
        /// <summary>Neighbour site ids, space separated, at most NtiSite.MAX_NEIGHBOR_SITES.</summary>
        [XmlAttribute] public int[] Neighbors = new int[0];
    }

    public class SmtpEntry
    {
        [XmlAttribute] public string HostName = "";
        [XmlAttribute] public int Port = SytaDor.smtp.NtiSmtpSettings.DEFAULT_SMTP_PORT;
        [XmlAttribute] public bool AuthRequired;
        [XmlAttribute] public string AuthUsername = "";
        [XmlAttribute] public string AuthPassword = "";
        [XmlAttribute] public bool Ssl;
        [XmlAttribute] public bool Tls;
    }

    /// <summary>
    /// Active controller alerts (1-based alert indexes) and repeater alarms (RepeaterAlarm codes).
    /// </summary>
    public class AlertsEntry
    {
        [XmlElement("ControllerAlert")]
        public List<int> ControllerAlerts = new List<int>();

        [XmlElement("Repeater")]
        public List<RepeaterEntry> Repeaters = new List<RepeaterEntry>();
    }

    public class RepeaterEntry
    {
        [XmlAttribute] public long Id;
        /// <summary>Alarm codes, space separated.</summary>
        [XmlAttribute] public int[] Alarms = new int[0];
    }
}
