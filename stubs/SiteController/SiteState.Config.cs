// Part of the site controller stand-in: the site's configuration file (globalConfig) as the
// configuration transfers read and write it, and the reboot state that goes with a save.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.Configuration;
using SytaDor.Configuration.Adapters;
using SytaDor.Failover;
using SytaDor.FileXfer;
using SytaDor.smtp;

namespace SiteController
{
    public partial class SiteState
    {
        /// <summary>
        /// The site's network addresses; the multisite table shows the local site at its active
        /// address.
        /// </summary>
        public FailoverConfig Failover;

        /// <summary>
        /// The reboot state the site reports (pings, configuration headers), and the session
        /// (connection) whose save or reset asked for it, the token holder; null when none.
        /// </summary>
        public RebootFlags RebootState = RebootFlags.NoReboot;
        public object RebootHolder;

        /// <summary>
        /// True while the site restarts: it takes no connection then.
        /// </summary>
        public bool IsRestarting;

        private void SeedConfig()
        {
            NtiSite local = Sites.FirstOrDefault(s => s.NetworkId == Info.NetworkId && s.SiteId == Info.SiteId);
            Failover = new FailoverConfig
            {
                foRole = Info.Role,
                foState = Info.State,
                activeIp = (local != null ? new IPAddress(local.IP) : IPAddress.Loopback).ToString()
            };
        }

        /// <summary>
        /// The whole configuration file as the site hands it out: each section written by the
        /// project's own adapter from copies of the state.
        /// </summary>
        public XDocument WriteConfig()
        {
            XDocument config = ConfigMgr.CreateNewXdoc();
            WriteSiteConfig(config);
            WriteMultisite(config);
            new ConfigAdapterFailoverConfig(Failover.DeepCopy()).SaveToXml(CancellationToken.None, config);
            WriteSmtp(config);
            WriteNotificationGroups(config);
            WriteAccounts(config);
            return config;
        }

        /// <summary>
        /// Takes the sections an uploaded configuration file holds; the others stay as they are.
        /// False when the site refuses the file (a section it refuses is not taken).
        /// </summary>
        public bool ReadConfig(XDocument config)
        {
            XElement global = config.Element("globalConfig");
            if (global == null || !ReadAccounts(config) || !ReadSmtp(config) || !ReadNotificationGroups(config))
            {
                return false;
            }

            if (global.Element("LOCAL_NET_ID") != null || global.Element("LOCAL_SITE_ID") != null)
            {
                ConfigAdapterSiteConfig adapter = new ConfigAdapterSiteConfig();
                adapter.LoadFromXml(CancellationToken.None, config);
                StoreConfig(adapter.SiteConfig);
            }
            if (global.Element("SiteList") != null)
            {
                ConfigAdapterMultisite adapter = new ConfigAdapterMultisite();
                adapter.LoadFromXml(CancellationToken.None, config);
                Sites = adapter.SiteList;
            }
            if (global.Element("FailoverConfig") != null || global.Element("FailoverNetConfig") != null)
            {
                ConfigAdapterFailoverConfig adapter = new ConfigAdapterFailoverConfig();
                adapter.LoadFromXml(CancellationToken.None, config);
                Failover = adapter.Config;
            }
            return true;
        }

        /// <summary>
        /// Back to the plain configuration: the settings, the multisite table, the SMTP settings
        /// and the alert notification groups are gone. What makes the site itself (its ids, its
        /// addresses) and the login accounts stay, so it can still be reached and logged in to;
        /// the subscriber registry is no configuration and stays too.
        /// </summary>
        public void ResetConfig()
        {
            StoreConfig(new NtiConfig { LOCAL_NET_ID = Info.NetworkId, LOCAL_SITE_ID = Info.SiteId });
            Sites = new NtiSiteList();
            Smtp = new NtiSmtpSettings();
            NotificationGroups = new List<NtiFaultNotificationGroup>();
        }
    }
}
