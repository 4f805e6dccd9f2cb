/*
 * Reads and writes a device's configuration sections (site config, multisite table, XRT settings
 * and clients, alert groups, SMTP, failover, user roles) through adapter objects, choosing the
 * transport by the connection's protocol version. When ProtocolVersion is above zero, a load
 * downloads one XML document that every requested adapter parses, and a save has each adapter
 * write into one fresh document that is then uploaded in a single transfer. At protocol zero, each
 * adapter reads or writes its own section over the raw connection instead. After a fully
 * successful load or save, the site config, multisite list and failover config are kept as deep
 * copies in a locked cache. Local-site lookups, duplicate checks and the saves that quietly update
 * the multisite table all read from that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Threading;

using SytaDor.auth;
using SytaDor.smtp;
using SytaDor.Adcc;
using SytaDor.FileXfer;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.Failover;
using SytaDor.Util;
using SytaDor.Util.Communication;

using SytaDor.Configuration.Adapters;

namespace SytaDor.Configuration
{
   /// <summary>
   /// Thread-safe across callers: transfers are serialized by one lock and the cached values by
   /// another, and every cached value crosses the cache boundary as a deep copy.
   /// </summary>
   public class ConfigMgr
   {
      /// <summary>
      /// Command codes passed to NnmCommHelper, the first for downloading the XML configuration and
      /// the second for uploading it.
      /// </summary>
      private const int ConfigReadCmd = 75;
      private const int ConfigWriteCmd = 76;

      /// <summary>
      /// Supplies the protocol version that chooses XML or legacy transport, the raw connection for
      /// legacy adapters, and the key used by the I18N client adapters.
      /// </summary>
      private NtiNetConnection netConnection;

      /// <summary>
      /// The getter returns a fresh deep copy under the cache lock, so a caller may change the
      /// result without touching the cache. It returns null until a load or save has cached a site
      /// config.
      /// </summary>
      virtual public NtiConfig LastKnownNtiConfig
      {
         get
         {
            NtiConfig retSiteConfig = null;
            lock (padlockConfigLastKnowns)
            {
               if (lastKnownNtiConfig != null)
               {
                  retSiteConfig = DeepCopyNtiConfig(lastKnownNtiConfig);
               }
            }
            return retSiteConfig;
         }
         // Stores a copy rather than the caller's object, so later changes to an adapter's
         // SiteConfig do not reach the cache. A null value is accepted because DeepCopyNtiConfig
         // returns null for it.
         private set
         {  // assumption is that no one else will modify the object manually...
            lock (padlockConfigLastKnowns)
            {
               lastKnownNtiConfig = DeepCopyNtiConfig(value);
            }
         }
      }

      /// <summary>
      /// Copies by round-tripping through XML: the site-config adapter writes the object into a new
      /// globalConfig document, and a second, empty adapter parses it back. The copy therefore
      /// holds exactly the fields the adapter writes and reads. CancellationToken.None keeps the
      /// copy from being cut short.
      /// </summary>
      private NtiConfig DeepCopyNtiConfig(NtiConfig configToCopy)
      {
         if (configToCopy == null) return null;
         SytaDor.Configuration.Adapters.ConfigAdapterSiteConfig adapter = new SytaDor.Configuration.Adapters.ConfigAdapterSiteConfig(configToCopy);
         XDocument xDoc = CreateNewXdoc();
         adapter.SaveToXml(CancellationToken.None, xDoc);
         adapter = new SytaDor.Configuration.Adapters.ConfigAdapterSiteConfig();
         adapter.LoadFromXml(CancellationToken.None, xDoc);
         return adapter.SiteConfig;
      }
      virtual public NtiSiteList LastKnownMultiSiteList
      {
         get
         {
            NtiSiteList retVal = null;
            lock (padlockConfigLastKnowns)
            {
               if (lastKnownMultiSiteList != null)
               {
                  retVal = lastKnownMultiSiteList.DeepCopy();
               }
            }
            return retVal;
         }
         // The setter calls DeepCopy on the value, so a null value throws here instead of clearing
         // the cache.
         private set
         {  // assumption is that no one else will modify the object manually...
            lock (padlockConfigLastKnowns)
            {
               lastKnownMultiSiteList = value.DeepCopy();
            }
         }
      }
      virtual public FailoverConfig LastKnownFailoverConfig
      {
         get
         {
            FailoverConfig retVal = null;
            lock (padlockConfigLastKnowns)
            {
               if (lastKnownFailoverConfig != null)
               {
                  retVal = lastKnownFailoverConfig.DeepCopy();
               }
            }
            return retVal;
         }
         // As with the multisite setter, a null value throws because DeepCopy is called on it.
         private set
         {  // assumption is that no one else will modify the object manually...
            lock (padlockConfigLastKnowns)
            {
               lastKnownFailoverConfig = value.DeepCopy();
            }
         }
      }

      /// <summary>
      /// Serializes DownloadConfig and UploadConfig, so only one configuration transfer runs over
      /// the connection at a time.
      /// </summary>
      readonly object padlockTransfers = new object();
      /// <summary>
      /// Guards the three cache fields. Monitor locks are reentrant, and the code depends on that:
      /// GetUpdatedSiteList holds this lock while calling GetCurrentLocalSite, which takes it again
      /// and reads properties that take it a third time. A reload there reaches the setters, which
      /// take it once more.
      /// </summary>
      readonly object padlockConfigLastKnowns = new object();
      #region config caching variables
      private NtiConfig lastKnownNtiConfig;
      private NtiSiteList lastKnownMultiSiteList;
      private FailoverConfig lastKnownFailoverConfig;
      #endregion

      //===============================================================================================
      public ConfigMgr(NtiNetConnection netCon)
      {
         netConnection = netCon;
      }

      //===============================================================================================
      public NtiConfig LoadSiteConfig(CancellationToken ct)
      {
         // The load's bool is discarded, so a caller cannot tell a failed load from a successful
         // one. The bool-returning combined loaders expose the failure.
         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig();

         LoadFromAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter });

         return siteConfigAdapter.SiteConfig;
      }
      //===============================================================================================
      public bool SaveSiteConfig(CancellationToken ct, NtiConfig siteConfig, RebootFlags rebootFlag)
      {
         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig(siteConfig);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter }, rebootFlag);
      }

      //===============================================================================================
      public NtiSiteList LoadMultisiteTable(CancellationToken ct)
      {
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite();

         LoadFromAdapters(ct, new List<ConfigAdapter>() { multisiteAdapter });

         return multisiteAdapter.SiteList;
      }
      //===============================================================================================
      public bool SaveMultisiteTable(CancellationToken ct, NtiSiteList siteList, RebootFlags rebootFlag)
      {
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite(siteList);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { multisiteAdapter }, rebootFlag);
      }

      //===============================================================================================
      public bool LoadSiteConfigMultisiteAndXrtConfig(CancellationToken ct, out NtiConfig siteConfig, out NtiSiteList siteList, out AdccConfiguration xrtConfig)
      {
         // On the XML path, one download feeds all three adapters. The cache is updated only if
         // every adapter succeeds.
         bool ret = false;

         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig();
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite();
         ConfigAdapterXrtSettings xrtSettingsAdapter = new ConfigAdapterXrtSettings();

         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter, multisiteAdapter, xrtSettingsAdapter });
         siteConfig = siteConfigAdapter.SiteConfig;
         siteList = multisiteAdapter.SiteList;
         xrtConfig = xrtSettingsAdapter.Configuration;

         return ret;
      }
      //===============================================================================================
      public bool LoadSiteConfigAndMultisite(CancellationToken ct, out NtiConfig siteConfig, out NtiSiteList siteList)
      {
         bool ret = false;

         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig();
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite();

         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter, multisiteAdapter });
         siteConfig = siteConfigAdapter.SiteConfig;
         siteList = multisiteAdapter.SiteList;

         return ret;
      }
      //===============================================================================================
      public bool LoadSiteConfigMultisiteAndFailoverConfig(CancellationToken ct, out NtiConfig siteConfig, out NtiSiteList siteList, out FailoverConfig failoverConfig)
      {
         bool ret = false;

         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig();
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite();
         ConfigAdapterFailoverConfig failoverAdapter = new ConfigAdapterFailoverConfig();

         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter, multisiteAdapter, failoverAdapter });
         siteConfig = siteConfigAdapter.SiteConfig;
         siteList = multisiteAdapter.SiteList;
         failoverConfig = failoverAdapter.Config;

         return ret;
      }

      //===============================================================================================
      public bool LoadXrtConfigAndI18NUsers(CancellationToken ct, out AdccConfiguration xrtConfig, out EchoUserFileI18N clientFile)
      {
         bool ret = false;

         ConfigAdapterXrtSettings xrtSettingsAdapter = new ConfigAdapterXrtSettings();
         // The key from SiteInfoCache is handed to the I18N clients adapter, so SiteInfoCache must
         // be populated before this call.
         ConfigAdapterXrtClientsI18N clientsAdapter = new ConfigAdapterXrtClientsI18N(netConnection.SiteInfoCache.NtiKey);

         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { xrtSettingsAdapter, clientsAdapter });
         xrtConfig = xrtSettingsAdapter.Configuration;
         clientFile = clientsAdapter.ClientFile;

         return ret;
      }
      //===============================================================================================
      public bool SaveXrtI18NClients(CancellationToken ct, EchoUserFileI18N clientFile)
      {
         ConfigAdapterXrtClientsI18N clientsAdapter = new ConfigAdapterXrtClientsI18N(clientFile, netConnection.SiteInfoCache.NtiKey);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { clientsAdapter }, RebootFlags.NoReboot);
      }

      //===============================================================================================
      public bool SaveXrtConfigAndLegacyClients(CancellationToken ct, AdccConfiguration xrtConfig, EchoUserFileLegacy clientFile)
      {
         bool ret = false;

         ConfigAdapterXrtSettings xrtSettingsAdapter = new ConfigAdapterXrtSettings(xrtConfig);
         ConfigAdapterXrtClientsLegacy clientsAdapter = new ConfigAdapterXrtClientsLegacy(clientFile);

         // Same split as SaveToAdapters, but built by hand so the clients section can be left out
         // when clientFile is null. No cache update follows, since neither adapter type is cached.
         if (netConnection.ProtocolVersion > 0)
         {
            XDocument xDoc = CreateNewXdoc();

            // The XRT settings must serialize first. If they fail, ret stays false and nothing is
            // uploaded.
            if ((xDoc != null) && (xrtSettingsAdapter.SaveToXml(ct, xDoc)))
            {
               ret = true;
               if (clientFile != null)
               {
                  ret = clientsAdapter.SaveToXml(ct, xDoc);
               }
               if (ret)
               {
                  // Uploads only when both sections were written, so a document missing the
                  // clients section is never sent after a failed write.
                  ret = UploadConfig(xDoc, RebootFlags.NoReboot, ct);
               }
            }
         }
         else
         {
            // On the legacy path the `&=` operator evaluates its right side even when ret is
            // already false. The clients file is therefore still saved after a failed settings
            // save, but the method then returns false.
            ret = xrtSettingsAdapter.SaveLegacy(ct, netConnection.Con);
            if (clientFile != null)
            {
               ret &= clientsAdapter.SaveLegacy(ct, netConnection.Con);
            }
         }

         return ret;
      }
      //===============================================================================================
      public bool SaveXrtConfigAndI18NClients(CancellationToken ct, AdccConfiguration xrtConfig, EchoUserFileI18N clientFile)
      {
         bool ret = false;

         ConfigAdapterXrtSettings xrtSettingsAdapter = new ConfigAdapterXrtSettings(xrtConfig);
         ConfigAdapterXrtClientsI18N clientsAdapter = new ConfigAdapterXrtClientsI18N(clientFile, netConnection.SiteInfoCache.NtiKey);

         // Same sequence as SaveXrtConfigAndLegacyClients, with the I18N clients adapter, which
         // needs the connection's key.
         if (netConnection.ProtocolVersion > 0)
         {
            XDocument xDoc = CreateNewXdoc();

            if ((xDoc != null) && (xrtSettingsAdapter.SaveToXml(ct, xDoc)))
            {
               ret = true;
               if (clientFile != null)
               {
                  ret = clientsAdapter.SaveToXml(ct, xDoc);
               }
               if (ret)
               {
                  ret = UploadConfig(xDoc, RebootFlags.NoReboot, ct);
               }
            }
         }
         else
         {
            ret = xrtSettingsAdapter.SaveLegacy(ct, netConnection.Con);
            if (clientFile != null)
            {
               ret &= clientsAdapter.SaveLegacy(ct, netConnection.Con);
            }
         }

         return ret;
      }

      //===============================================================================================
      public bool LoadXrtConfigAndLegacyClients(CancellationToken ct, out AdccConfiguration xrtConfig, out EchoUserFileLegacy clientFile)
      {
         bool ret = false;

         ConfigAdapterXrtSettings xrtSettingsAdapter = new ConfigAdapterXrtSettings();
         ConfigAdapterXrtClientsLegacy clientsAdapter = new ConfigAdapterXrtClientsLegacy();

         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { xrtSettingsAdapter, clientsAdapter });
         xrtConfig = xrtSettingsAdapter.Configuration;
         clientFile = clientsAdapter.ClientFile;

         return ret;
      }
      //===============================================================================================
      public bool SaveXrtLegacyClients(CancellationToken ct, EchoUserFileLegacy clientFile)
      {
         ConfigAdapterXrtClientsLegacy clientsAdapter = new ConfigAdapterXrtClientsLegacy(clientFile);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { clientsAdapter }, RebootFlags.NoReboot);
      }

      //===============================================================================================
      public List<NtiFaultNotificationGroup> LoadAlertNotificationGroups(CancellationToken ct)
      {
         ConfigAdapterAlertNotifications alertsAdapter = new ConfigAdapterAlertNotifications();

         LoadFromAdapters(ct, new List<ConfigAdapter>() { alertsAdapter });

         // As with LoadSiteConfig, a failed load is not visible to the caller. The caller gets
         // whatever list the adapter holds.
         return alertsAdapter.NotificationList;
      }
      //===============================================================================================
      public bool SaveAlertNotificationGroups(CancellationToken ct, List<NtiFaultNotificationGroup> notificationList)
      {
         ConfigAdapterAlertNotifications alertsAdapter = new ConfigAdapterAlertNotifications(notificationList);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { alertsAdapter }, RebootFlags.NoReboot);
      }

      //===============================================================================================
      public NtiSmtpSettings LoadSmtpSettings(CancellationToken ct)
      {
         ConfigAdapterSmtp smtpAdapter = new ConfigAdapterSmtp();

         LoadFromAdapters(ct, new List<ConfigAdapter>() { smtpAdapter });

         return smtpAdapter.SmtpSettings;
      }
      //===============================================================================================
      public bool SaveSmtpSettings(CancellationToken ct, NtiSmtpSettings smtpSettings)
      {
         ConfigAdapterSmtp smtpAdapter = new ConfigAdapterSmtp(smtpSettings);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { smtpAdapter }, RebootFlags.NoReboot);
      }

      //===============================================================================================
      public FailoverConfig LoadFailoverConfig(CancellationToken ct)
      {
         ConfigAdapterFailoverConfig failoverConfigAdapter = new ConfigAdapterFailoverConfig();

         LoadFromAdapters(ct, new List<ConfigAdapter>() { failoverConfigAdapter });

         return failoverConfigAdapter.Config;
      }
      //===============================================================================================
      public bool LoadFailoverConfigAndMultiSite(CancellationToken ct, out FailoverConfig failoverConfig, out NtiSiteList siteList)
      {
         bool ret = false;

         ConfigAdapterFailoverConfig failoverAdapter = new ConfigAdapterFailoverConfig();
         ConfigAdapterMultisite multisiteAdapter = new ConfigAdapterMultisite();

         // Both adapters read from the same downloaded document on the XML path. The cache is
         // updated only when both succeed.
         ret = LoadFromAdapters(ct, new List<ConfigAdapter>() { failoverAdapter, multisiteAdapter });
         failoverConfig = failoverAdapter.Config;
         siteList = multisiteAdapter.SiteList;

         return ret;
      }

      //===============================================================================================
      public NtiSite GetCurrentLocalSite(CancellationToken ct)
      {
         // Discards the site list for callers that only need the local site entry.
         NtiSiteList cValueNotUsed = null;
         return GetCurrentLocalSite(ct, out cValueNotUsed);
      }
      public NtiSite GetCurrentLocalSite(CancellationToken ct, out NtiSiteList currentSiteList)
      {
         NtiSite retSite = null;
         NtiConfig currentSiteConfig;
         // The lock is held across any reload, so concurrent callers wait for one download instead
         // of each starting their own.
         lock (padlockConfigLastKnowns)
         {
            // Both properties return deep copies, so the returned site and list can be changed by
            // the caller without affecting the cache.
            currentSiteConfig = LastKnownNtiConfig;
            currentSiteList = LastKnownMultiSiteList;
            // Reloads when either piece is missing, and fetches both together so the config and
            // list match. On success, LoadFromAdapters also refills the cache.
            if ((currentSiteConfig == null) || (currentSiteList == null))
            {
               try
               {
                  // The bool result is not checked. The null tests below decide whether a local
                  // site can be found.
                  LoadSiteConfigAndMultisite(ct, out currentSiteConfig, out currentSiteList);
               }
               catch (NnmCommException)
               {
                  // instead of throwing an exception just keep going
               }
            }

            if ((currentSiteConfig != null) && (currentSiteList != null))
            {
               retSite = GetLocalSite(currentSiteConfig, currentSiteList);
            }
         }
         return retSite;
      }
      public NtiSite GetLocalSite(NtiConfig ntiConfig, NtiSiteList siteList)
      {
         NtiSite retSite = null;
         if ((ntiConfig != null) && (siteList != null))
         {
            // The local entry is the first one whose network id and site id both equal the
            // config's LOCAL_NET_ID and LOCAL_SITE_ID. If no entry matches, the result is null.
            retSite = siteList.FirstOrDefault(x => ntiConfig.LOCAL_NET_ID.Equals(x.NetworkId) && ntiConfig.LOCAL_SITE_ID.Equals(x.SiteId));
         }
         return retSite;
      }
      private bool IsNewLocalSiteADuplicate(NtiSite currentLocalSite, NtiSiteList currentSiteList, IPAddress newIp, int newPort, int networkId, int newSiteId)
      {
         bool retVal = false;
         if ((currentSiteList != null) && (currentLocalSite != null) && (newIp != null))
         {
            // The local entry itself is skipped: it is the object GetCurrentLocalSite found in
            // this same list. Another entry conflicts if it has both the same IP and port, or both
            // the same network and site id. For example, if the local site is at IP A port 5000
            // and the check is for port 6000, another entry at IP A port 6000 is a duplicate. An
            // entry at IP B port 6000 is not.
            if (currentSiteList.Any(x => x != currentLocalSite && ((new IPAddress(x.IP).Equals(newIp) && x.IPPort.Equals(newPort)) || (x.NetworkId == networkId && x.SiteId == newSiteId))))
            {
               retVal = true;
            }
         }

         return retVal;
      }
      /// <summary>
      /// Tests a new port while keeping the local site's current IP, network id and site id. It
      /// returns false when no local site can be resolved.
      /// </summary>
      public bool IsNewLocalSitePortADuplicate(CancellationToken ct, int port)
      {
         bool retVal = false;
         NtiSiteList currentSiteList;
         NtiSite currentLocalSite = GetCurrentLocalSite(ct, out currentSiteList);

         if (currentLocalSite != null)
         {
            retVal = IsNewLocalSiteADuplicate(currentLocalSite, currentSiteList, new IPAddress(currentLocalSite.IP), port, currentLocalSite.NetworkId, currentLocalSite.SiteId);
         }

         return retVal;
      }
      /// <summary>
      /// Tests a new IP while keeping the local site's current port and ids.
      /// </summary>
      public bool IsNewLocalSiteIpADuplicate(CancellationToken ct, IPAddress ip)
      {
         bool retVal = false;
         NtiSiteList currentSiteList;
         NtiSite currentLocalSite = GetCurrentLocalSite(ct, out currentSiteList);

         if (currentLocalSite != null)
         {
            retVal = IsNewLocalSiteADuplicate(currentLocalSite, currentSiteList, ip, currentLocalSite.IPPort, currentLocalSite.NetworkId, currentLocalSite.SiteId);
         }

         return retVal;
      }
      /// <summary>
      /// Tests a new site id while keeping the local site's IP, port and network id.
      /// </summary>
      public bool IsNewLocalSiteIdADuplicate(CancellationToken ct, int siteId)
      {
         bool retVal = false;
         NtiSiteList currentSiteList;
         NtiSite currentLocalSite = GetCurrentLocalSite(ct, out currentSiteList);

         if (currentLocalSite != null)
         {
            retVal = IsNewLocalSiteADuplicate(currentLocalSite, currentSiteList, new IPAddress(currentLocalSite.IP), currentLocalSite.IPPort, currentLocalSite.NetworkId, siteId);
         }

         return retVal;
      }
      /// <summary>
      /// Returns the cached multisite list (a copy) with the local entry's site id and port changed
      /// to the new values. The flag tells the caller whether anything changed.
      /// </summary>
      private NtiSiteList GetUpdatedSiteList(CancellationToken ct, int newLocalSiteId, int newLocalSiteTcpControlPort, out bool isMultiSiteUpdated)
      {
         isMultiSiteUpdated = false;
         NtiSiteList currentSiteList = null;
         NtiSite currentLocalSite;

         lock (padlockConfigLastKnowns)
         {
            // The local entry is found with the cached config's LOCAL_SITE_ID, which is the old id
            // and not the one about to be saved. This lets the entry still be found while its id
            // is being changed.
            currentLocalSite = GetCurrentLocalSite(ct, out currentSiteList);

            if (currentLocalSite != null)
            {
               // Only a changed id or port alters the entry. For example, if the entry is site 3
               // on port 5000 and the call passes 4 and 5000, the site id becomes 4, a new
               // timestamp and UID are generated, and the flag is set.
               if (!currentLocalSite.SiteId.Equals(newLocalSiteId) || !currentLocalSite.IPPort.Equals(newLocalSiteTcpControlPort))
               {
                  currentLocalSite.SiteId = newLocalSiteId;
                  currentLocalSite.IPPort = newLocalSiteTcpControlPort;
                  currentLocalSite.GenTimestamp();
                  currentLocalSite.GenUID();
                  isMultiSiteUpdated = true;
               }
            }
         }
         // The list is returned even when unchanged or when no local site was found. It is null
         // only if it could not be obtained at all.
         return currentSiteList;
      }

      private NtiSiteList GetUpdatedSiteList(CancellationToken ct, IPAddress ip)
      {
         NtiSiteList currentSiteList = null;
         NtiSite currentLocalSite;
         lock (padlockConfigLastKnowns)
         {
            currentLocalSite = GetCurrentLocalSite(ct, out currentSiteList);

            if (currentLocalSite != null)
            {
               // The IP is replaced and the entry restamped whenever a local site is found, even
               // if the address is the same. It throws if ip is null.
               currentLocalSite.IP = ip.GetAddressBytes();
               currentLocalSite.GenTimestamp();
               currentLocalSite.GenUID();
            }
         }
         return currentSiteList;
      }

      //===============================================================================================
      public bool SaveFailoverConfig(CancellationToken ct, FailoverConfig failoverConfig, RebootFlags rebootFlag)
      {
         List<ConfigAdapter> adapterList = new List<ConfigAdapter>() { new ConfigAdapterFailoverConfig(failoverConfig) };

         // On the XML path, the multisite table goes into the same uploaded document, so the
         // failover settings and the local site's IP change in one transfer. The legacy path saves
         // the failover config alone.
         if (netConnection.ProtocolVersion > 0) // Update the multisite table under the covers
         {
            // IPAddress.Parse throws if activeIp is null or not a valid address, before anything
            // is saved.
            NtiSiteList currentSiteList = GetUpdatedSiteList(ct, IPAddress.Parse(failoverConfig.activeIp));

            // If no local site was found but a list exists, that list is still saved, unchanged
            // apart from being rewritten.
            if (currentSiteList != null)
            {
               adapterList.Add(new ConfigAdapterMultisite(currentSiteList));
            }
         }

         return SaveToAdapters(ct, adapterList, rebootFlag);
      }

      //===============================================================================================
      public bool SaveSiteConfigAndXrtConfig(CancellationToken ct, NtiConfig siteConfig, AdccConfiguration xrtConfig, RebootFlags rebootFlag)
      {
         ConfigAdapterSiteConfig siteConfigAdapter = new ConfigAdapterSiteConfig(siteConfig);
         ConfigAdapterXrtSettings xrtConfigAdapter = new ConfigAdapterXrtSettings(xrtConfig);

         return SaveToAdapters(ct, new List<ConfigAdapter>() { siteConfigAdapter, xrtConfigAdapter }, rebootFlag);
      }

      //===============================================================================================
      public bool SaveSiteConfigAndLocalSite(CancellationToken ct, NtiConfig siteConfig, int tcpGlobalControlPort, RebootFlags rebootFlag, out bool isMultiSiteUpdated)
      {
         List<ConfigAdapter> adapterList = new List<ConfigAdapter>() { new ConfigAdapterSiteConfig(siteConfig) };
         isMultiSiteUpdated = false;

         // The multisite adapter is added only when the local entry's site id or port actually
         // changed. Otherwise only the site config is uploaded.
         NtiSiteList currentSiteList = GetUpdatedSiteList(ct, siteConfig.LOCAL_SITE_ID, tcpGlobalControlPort, out isMultiSiteUpdated);
         if (isMultiSiteUpdated)
         {
            adapterList.Add(new ConfigAdapterMultisite(currentSiteList));
         }

         return SaveToAdapters(ct, adapterList, rebootFlag);
      }

      //===============================================================================================
      public bool SaveSiteConfigXrtConfigAndLocalSite(CancellationToken ct, NtiConfig siteConfig, AdccConfiguration xrtConfig, int tcpGlobaclControlPort, RebootFlags rebootFlag, out bool isMultiSiteUpdated)
      {
         List<ConfigAdapter> adapterList = new List<ConfigAdapter>()
                {
                    new ConfigAdapterSiteConfig(siteConfig),
                    new ConfigAdapterXrtSettings(xrtConfig),
                };
         isMultiSiteUpdated = false;

         // Same as SaveSiteConfigAndLocalSite, with the XRT settings saved in the same document or
         // legacy pass.
         NtiSiteList currentSiteList = GetUpdatedSiteList(ct, siteConfig.LOCAL_SITE_ID, tcpGlobaclControlPort, out isMultiSiteUpdated);
         if (isMultiSiteUpdated)
         {
            adapterList.Add(new ConfigAdapterMultisite(currentSiteList));
         }

         return SaveToAdapters(ct, adapterList, rebootFlag);
      }

      //===============================================================================================
      public bool SaveXrtLegacyUserRoles(CancellationToken ct, UserArgs loginCreds)
      {
         ConfigAdapterXrtUserRolesLegacy userRolesAdapter = new ConfigAdapterXrtUserRolesLegacy(loginCreds);
         // Always uses the legacy transport whatever the protocol version, and bypasses the cache.
         return userRolesAdapter.SaveLegacy(ct, netConnection.Con);
      }
      //===============================================================================================
      public bool SaveXrtI18NUserRoles(CancellationToken ct, NtiUserRoleFileI18N userRoleFile, UserArgs oldCredentials)
      {
         // The old credentials are handed to the adapter along with the new role file. The save
         // runs through the normal XML or legacy path.
         ConfigAdapterXrtUserRolesI18N userRolesAdapter = new ConfigAdapterXrtUserRolesI18N(userRoleFile, oldCredentials);
         return SaveToAdapters(ct, new List<ConfigAdapter>() { userRolesAdapter }, RebootFlags.NoReboot);
      }
      //===============================================================================================
      public NtiUserRoleFileLegacy LoadDrarizaLegacyUserRoleFile(CancellationToken ct)
      {
         ConfigAdapterDrarizaUserRolesLegacy userRolesAdapter = new ConfigAdapterDrarizaUserRolesLegacy();

         // Legacy-only read that skips LoadFromAdapters, so it ignores the protocol version and
         // its result is not checked.
         userRolesAdapter.LoadLegacy(ct, netConnection.Con);
         return userRolesAdapter.UserRoleFile;
      }
      //===============================================================================================
      public bool SaveDrarizaLegacyUserRoleFile(CancellationToken ct, NtiUserRoleFileLegacy legacyUrFile)
      {
         ConfigAdapterDrarizaUserRolesLegacy userRolesAdapter = new ConfigAdapterDrarizaUserRolesLegacy(legacyUrFile);
         // Legacy-only save, independent of the protocol version.
         return userRolesAdapter.SaveLegacy(ct, netConnection.Con);
      }
      //===============================================================================================
      public NtiUserRoleFileI18N LoadDrarizaI18NUserRoleFile(CancellationToken ct)
      {
         ConfigAdapterDrarizaUserRolesI18N userRolesAdapter = new ConfigAdapterDrarizaUserRolesI18N();

         // Goes through the version-dependent path. The load's bool is discarded.
         LoadFromAdapters(ct, new List<ConfigAdapter>() { userRolesAdapter });
         return userRolesAdapter.UserRoleFile;
      }

      //===============================================================================================
      public NtiUserRoleFileI18N LoadDrarizaI18NUserRoleFileLegacy(CancellationToken ct)
      {
         ConfigAdapterDrarizaUserRolesI18N userRolesAdapter = new ConfigAdapterDrarizaUserRolesI18N();

         // Forces the legacy read even when the connection supports the XML protocol.
         userRolesAdapter.LoadLegacy(ct, netConnection.Con);
         return userRolesAdapter.UserRoleFile;
      }
      //===============================================================================================
      public bool SaveDrarizaI18NUserRoleFile(CancellationToken ct, NtiUserRoleFileI18N userRoleFile)
      {
         ConfigAdapterDrarizaUserRolesI18N userRolesAdapter = new ConfigAdapterDrarizaUserRolesI18N(userRoleFile);
         return SaveToAdapters(ct, new List<ConfigAdapter>() { userRolesAdapter }, RebootFlags.NoReboot);
      }

      //=======================================================================================================================================================
      #region multi-config helpers

      bool LoadFromAdapters(CancellationToken ct, List<ConfigAdapter> adapterList)
      {
         bool ret = true;
         // Protocol versions above zero use one downloaded XML document shared by all adapters.
         // Version zero has each adapter read its own section over the connection.
         if (netConnection.ProtocolVersion > 0)
         {
            XDocument xDoc = DownloadConfig(ct);
            if (xDoc != null)
            {
               foreach (ConfigAdapter adapter in adapterList)
               {
                  // The `&=` operator still calls every adapter after one has failed, so the other
                  // adapters are populated anyway.
                  ret &= adapter.LoadFromXml(ct, xDoc);
               }
            }
            else // there was an error do not continue to try and populate the lists
            {
               // A failed or malformed download fails the whole load, and no adapter is asked to
               // parse.
               ret = false;
            }
         }
         else
         {
            foreach (ConfigAdapter adapter in adapterList)
            {
               ret &= adapter.LoadLegacy(ct, netConnection.Con);
            }
         }
         // The cache is refreshed only when every adapter succeeded, so a partial load never
         // replaces cached values.
         if (ret)
         {
            CacheValuesFromAdapters(adapterList);
         }
         return ret;
      }

      /// <summary>
      /// Only site-config, multisite and failover adapters are cached. The `as` tests leave every
      /// other adapter type untouched.
      /// </summary>
      void CacheValuesFromAdapters(List<ConfigAdapter> adapters)
      {
         foreach(ConfigAdapter adapter in adapters)
         {
            var siteConfigAdapter = adapter as ConfigAdapterSiteConfig;
            if (siteConfigAdapter != null)
            {
               LastKnownNtiConfig = siteConfigAdapter.SiteConfig;
            }
            var msTableAdapter = adapter as ConfigAdapterMultisite;
            if (msTableAdapter != null)
            {
               LastKnownMultiSiteList = msTableAdapter.SiteList;
            }
            var failoverConfigAdapter = adapter as ConfigAdapterFailoverConfig;
            if(failoverConfigAdapter != null)
            {
               LastKnownFailoverConfig = failoverConfigAdapter.Config;
            }
         }
      }

      /// <summary>
      /// Empty document with a globalConfig root that adapters write their sections into. It is
      /// used for uploads and for the in-memory copy in DeepCopyNtiConfig.
      /// </summary>
      public static XDocument CreateNewXdoc()
      {
         XDocument xDoc = new XDocument();
         // The root element name is fixed.
         xDoc.Add(new XElement("globalConfig"));
         return xDoc;
      }

      bool SaveToAdapters(CancellationToken ct, List<ConfigAdapter> adapterList, RebootFlags rebootFlag)
      {
         bool ret = true;
         if (netConnection.ProtocolVersion > 0)
         {
            XDocument xDoc = CreateNewXdoc();
            if (xDoc != null)
            {
               // All adapters write into the same document. The upload happens only if every write
               // succeeded, so a partial document is never sent.
               ret = SaveToXml(ct, adapterList, xDoc);
               if (ret)
               {
                  ret = UploadConfig(xDoc, rebootFlag, ct);
               }
            }
         }
         else
         {
            // Legacy saves run for every adapter even after one fails, and the result is false if
            // any fail.
            foreach (ConfigAdapter adapter in adapterList)
            {
               ret &= adapter.SaveLegacy(ct, netConnection.Con);
            }
         }

         // A successful save also refreshes the cache, so later local-site lookups see the values
         // just written without a new download.
         if (ret)
         {
            CacheValuesFromAdapters(adapterList);
         }

         return ret;
      }

      /// <summary>
      /// Lets any adapter set be written into a caller-supplied document. It returns false if any
      /// adapter fails, but all of them are still run.
      /// </summary>
      public static bool SaveToXml(CancellationToken ct, IEnumerable<ConfigAdapter> adapterList, XDocument xDoc)
      {
         bool ret = true;

         foreach (ConfigAdapter adapter in adapterList)
         {
            ret &= adapter.SaveToXml(ct, xDoc);
         }

         return ret;
      }

      public static bool SaveToXml(IEnumerable<ConfigAdapter> adapterList, XDocument xDoc)
      {
         // A token built with false is never cancelled, so this overload cannot be interrupted.
         CancellationToken ct = new CancellationToken(false);

         return SaveToXml(ct, adapterList, xDoc);
      }

      #endregion


      //=======================================================================================================================================================
      #region xml config (serializer/deserializer/download/upload)

      private XDocument Deserialize(Stream stream)
      {
         XDocument xDoc = null;

         try
         {
            // Malformed XML becomes null, so callers treat it like a failed download. Exceptions
            // other than XmlException still propagate.
            xDoc = XDocument.Load(stream);
         }
         catch (XmlException)
         {
            xDoc = null;
         }
         return xDoc;
      }

      private void Serialize(XDocument xDoc, Stream stream, SaveOptions saveOptions = SaveOptions.None)
      {
         // A null document writes nothing to the stream.
         if (xDoc != null)
         {
            xDoc.Save(stream, saveOptions);
         }
      }

      public XDocument DownloadConfig(CancellationToken ct)
      {
         XDocument xDoc = null;
         lock (padlockTransfers)
         {
            // Cancellation is checked once before the transfer starts. After that, the token is
            // passed to the download itself.
            if (!ct.IsCancellationRequested)
            {
               using (TempFile tempFile = NnmCommHelper.DownloadFile(ct, netConnection, ConfigReadCmd, (FileTransferPacketHandler)null))
               {
                  // A null temp file means the download produced nothing, and the method returns
                  // null.
                  if (tempFile != null)
                  {
                     // The file stream is closed by its inner using before the temp file's using
                     // block ends.
                     using (FileStream fileStream = new FileStream(tempFile.FilePath, FileMode.Open, FileAccess.Read))
                     {
                        xDoc = Deserialize(fileStream);
                     }
                  }
               }
            }
         }
         return xDoc;
      }

      public bool UploadConfig(XDocument xDoc, RebootFlags rebootFlag, CancellationToken ct)
      {
         bool ret = false;
         lock (padlockTransfers)
         {
            // A null document or an already cancelled token returns false without contacting the
            // device.
            if ((xDoc != null) && (!ct.IsCancellationRequested))
            {
               MemoryStream stream = new MemoryStream();
               // DisableFormatting writes the XML without added indentation or line breaks.
               Serialize(xDoc, stream, SaveOptions.DisableFormatting);
               ret = NnmCommHelper.UploadFile(ct, netConnection, ConfigWriteCmd, stream, rebootFlag, null);
            }
         }
         return ret;
      }
      #endregion

      //===============================================================================================
      public bool SaveTorririxUserRoleFile(CancellationToken cancellationToken, NtiUserRoleFileI18N torririxUserRole)
      {
         // Uses the Drariza I18N role adapter, but always through its legacy save, whatever the
         // protocol version, and without updating the cache.
         ConfigAdapterDrarizaUserRolesI18N userRolesAdapter = new ConfigAdapterDrarizaUserRolesI18N(torririxUserRole);
         return userRolesAdapter.SaveLegacy(cancellationToken, netConnection.Con);
      }
   }
}
