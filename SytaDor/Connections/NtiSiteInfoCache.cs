/*
 * Keeps one unit's identity and site data, drawn from an info-response message cache and, for
 * units where IsNtiInfoUsed is false, from a site configuration loaded through the connection's
 * configuration manager. Update refreshes the info cache first and loads the configuration only if
 * that succeeded. Clear empties both. Getters read the cached objects and fall back to fixed
 * defaults such as 0, empty string, -1, StandAlone or Active when nothing is cached. Configuration
 * loading is serialized by a lock and attempted only while the connection is Connected.
 */
using System.Threading;
using SytaDor.Failover;
using SytaDor.Util.Communication;

namespace SytaDor.Connections
{
    using Util;

    /// <summary>
    /// Holds one unit's information. The info response is used for protocol version above 2 or for
    /// TORRIRIX devices, and the site configuration is used for all other units.
    /// </summary>
    public class NtiSiteInfoCache
    {
        /// <summary>
        /// Created once in the constructor, so it is not null after construction; only its contents
        /// are cleared and refreshed.
        /// </summary>
        private NtiMessageCache<NnmNtiInfoResp, NnmNtiInfoReq> cachedNtiInfo;
        /// <summary>
        /// Null until a load succeeds; set by LoadCachedSiteConfig and Update, and reset to null by
        /// Clear.
        /// </summary>
        private NtiConfig cachedSiteConfig;
        private NtiNetConnection connection;

        public NtiMessageCache<NnmNtiInfoResp, NnmNtiInfoReq> CachedNtiInfo
        {
            get
            {
                return cachedNtiInfo;
            }
        }

        public NtiConfig CachedSiteConfig
        {
            get
            {
                // A miss triggers a load, but the result can still be null if the connection is
                // not Connected or the load throws NnmCommException.
                return cachedSiteConfig ?? LoadCachedSiteConfig();
            }
        }

        private bool IsNtiInfoUsed()
        {
            // The choice reads live connection fields, not cached data. For example,
            // ProtocolVersion 3 uses the info response, while version 2 on a device other than
            // TORRIRIX uses the site configuration.
            return connection.ProtocolVersion > 2 || connection.DeviceType == Util.ComEnum.DeviceTypeEnum.TORRIRIX;
        }

        private bool IsNtiConfigUsed()
        {
            return !IsNtiInfoUsed();
        }

        public bool IsCached
        {
            get
            {
                // The info cache is required in every case; the configuration is required only
                // when it is the data source. For example, a version 2 unit that is not TORRIRIX,
                // with info cached but no config, reports false.
                return cachedNtiInfo.IsCached && (!IsNtiConfigUsed() || cachedSiteConfig != null);
            }
        }

        public bool Update()
        {
            // The info cache is updated even for configuration units, because IsCached requires it
            // for them too.
            bool isCacheValid = cachedNtiInfo.Update();
            if (isCacheValid && IsNtiConfigUsed())
            {
                // An existing cachedSiteConfig is returned as it is rather than reloaded, so only
                // Clear forces a fresh configuration load.
                NtiConfig config = LoadCachedSiteConfig();
                // False here means the unit was not Connected or the load failed and no earlier
                // configuration was cached.
                isCacheValid = config != null;
                if (isCacheValid)
                {
                    cachedSiteConfig = config;
                }
            }
            return isCacheValid;
        }

        public void Clear()
        {
            cachedNtiInfo.ClearCache();
            // After this, IsCached stays false until a successful Update.
            cachedSiteConfig = null;
        }

        public ulong NtiVersion
        {
            get
            {
                // This getter and the ones up to HwPlatform always read the info response,
                // whatever IsNtiInfoUsed says, and return their default when nothing is cached.
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.GetNtiVersionLong;
                }

                return 0;
            }
        }

        public string NtiKey
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.NtiKey;
                }

                return string.Empty;
            }
        }

        public ulong NtiReboots
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.NtiReboots;
                }
                return 0;
            }
        }

        public int AdccNoTalkpaths
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.AdccNoTalkpaths;
                }
                return 0;
            }
        }

        public int NtiVersionTypeNum
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.NtiVersionTypeNum;
                }
                return 0;
            }
        }

        public FailoverRole Role
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.Role;
                }
                // Without a response, the unit is reported as a stand-alone, active unit.
                return FailoverRole.StandAlone;
            }
        }

        public FailoverState State
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.State;
                }
                return FailoverState.Active;
            }
        }

        public string WindRiverVersion
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.WindRiverVersion;
                }
                return string.Empty;
            }
        }

        public NnmNtiInfoResp.HwPlatformType HwPlatform
        {
            get
            {
                NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                if (rsp != null)
                {
                    return rsp.HwPlatform;
                }
                return  NnmNtiInfoResp.HwPlatformType.DA_682;
            }
        }

        virtual public int NetworkId
        {
            get
            {
                // This getter and the ones up to FgpsReportChannelsEnabled take the same source
                // that IsNtiInfoUsed selects, and return -1, 0 or an empty array when that source
                // has nothing cached.
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.NetworkId;
                    }
                }
                else
                {
                    // The field is read directly rather than through CachedSiteConfig, so this
                    // getter never triggers a configuration load.
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.LOCAL_NET_ID;
                    }
                }

                return -1;
            }
        }

        virtual public int SiteId
        {
            get
            {
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.SiteId;
                    }
                }
                else
                {
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.LOCAL_SITE_ID;
                    }
                }

                return -1;
            }
        }

        public int CcId
        {
            get
            {
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.CcId;
                    }
                }
                else
                {
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.CC_ID;
                    }
                }

                return -1;
            }
        }

        public int[] CcList
        {
            get
            {
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.CcList;
                    }
                }
                else
                {
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.ControlChListDisplay;
                    }
                }

                // An empty array is returned here, not null, when neither source has data.
                return new int[0];
            }
        }

        public int MaxTrafficSlotsPerNetwork
        {
            get
            {
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.MaxTrafficSlotsPerNetwork;
                    }
                }
                else
                {
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.MAX_TRAFFIC_SLOTS_PER_NETWORK;
                    }
                }

                return -1;
            }
        }

        public int FgpsReportChannelsEnabled
        {
            get
            {
                if (IsNtiInfoUsed())
                {
                    NnmNtiInfoResp rsp = cachedNtiInfo.GetCache();
                    if (rsp != null)
                    {
                        return rsp.FgpsReportChannelsEnabled;
                    }
                }
                else
                {
                    NtiConfig config = cachedSiteConfig;
                    if (config != null)
                    {
                        return config.FGPS_REPORT_CHANNELS_ENABLED;
                    }
                }

                // The fallback here is 0, unlike the -1 used by the identifier getters above.
                return 0;
            }
        }

        /// <summary>
        /// Guards the configuration load so concurrent callers do not run LoadSiteConfig at the
        /// same time.
        /// </summary>
        private readonly object loadSiteConfigLock = new object();

        public NtiSiteInfoCache(NtiNetConnection connection)
        {
            this.connection = connection;
            // Binds the info cache to this connection; the cache starts empty until Update is
            // called.
            CreateCaches();
        }

        private void CreateCaches()
        {
            cachedNtiInfo = new NtiMessageCache<NnmNtiInfoResp, NnmNtiInfoReq>(connection);
        }

        private NtiConfig LoadCachedSiteConfig()
        {
            // When not Connected, no load is attempted and the current field value, possibly null,
            // is returned.
            if (connection.Status == NtiNetConnection.NncStatus.Connected)
            {
                //lock around this so we don't load more than once at the same time
                bool lockTaken = false;
                try
                {
                    // Passing lockTaken by ref lets the finally block release the lock only if
                    // Enter actually acquired it.
                    Monitor.Enter(loadSiteConfigLock, ref lockTaken);

                    // This second check lets a thread that waited on the lock use the
                    // configuration the first thread loaded, instead of loading it again.
                    if (cachedSiteConfig == null)
                    {
                        try
                        {
                            // CancellationToken.None means this load cannot be cancelled by the
                            // caller.
                            cachedSiteConfig = connection.ConfigurationManager.LoadSiteConfig(CancellationToken.None);
                        }
                        catch (NnmCommException)
                        {
                            //do nothing if either the connection is closed or we're locked from sending
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(loadSiteConfigLock);
                }
            }

            // Read after the lock is released; the value is null when the unit is not Connected or
            // the load threw.
            return cachedSiteConfig;
        }
    }
}
