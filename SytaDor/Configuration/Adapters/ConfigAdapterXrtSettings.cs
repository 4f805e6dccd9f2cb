/*
 * Moves the XRT settings held in an AdccConfiguration between two places. One is a live
 * NtiConnection: LoadLegacy requests the encoded settings block and SaveLegacy sends it back. The
 * other is the globalConfig XML document: LoadFromXml and SaveToXml read and write the XrtSettings
 * element and the TRUSTED_CONNECTION_PORT value under Nti. The Configuration property is the
 * shared state; each load method replaces it only when it finds data. Both save methods read
 * Configuration without a null check, so a load or the wrapping constructor has to set it first.
 */
namespace SytaDor.Configuration.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;

    using SytaDor.Adcc;
    using SytaDor.Connections;
    using SytaDor.Util.Communication;

    /// <summary>
    /// Adapter that keeps its XRT settings in the Configuration property, which the constructor,
    /// LoadLegacy or LoadFromXml sets.
    /// </summary>
    public class ConfigAdapterXrtSettings : ConfigAdapter
    {
        /// <summary>
        /// Gets adapter <see cref="AdccConfiguration"/> (legacy XRT settings)
        /// </summary>
        public AdccConfiguration Configuration { get; private set; }

        #region Constructors
        /// <summary>
        /// Creates an instance of <see cref="ConfigAdapterXrtSettings"/>
        /// </summary>
        public ConfigAdapterXrtSettings()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ConfigAdapterXrtSettings"/> wrapping a <see cref="AdccConfiguration"/>
        /// </summary>
        /// <param name="xrtConfig"></param>
        public ConfigAdapterXrtSettings(AdccConfiguration xrtConfig)
        {
            this.Configuration = xrtConfig;
        }
        #endregion Constructors

        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            // Returns false and leaves Configuration untouched when the transaction gives back
            // nothing or a reply of another type, since the as cast yields null in both cases.
            bool isSettingLoaded = false;

            // Fetch configuration from XRT
            var adccConfigRequest = new AnmAdccConfigurationReq();
            var adccConfigResponse = NnmCommHelper.DoNnmTransaction(ct, connection, adccConfigRequest) as AnmAdccConfigurationReturn;

            if (adccConfigResponse != null)
            {
                // Get configuration
                this.Configuration = new AdccConfiguration();
                // The reply's config bytes are decoded into a fresh AdccConfiguration, so no value
                // from the previous Configuration survives a successful load.
                MemoryStream stream = new MemoryStream(adccConfigResponse.config);
                this.Configuration.Decode(stream);

                isSettingLoaded = true;
            }

            return isSettingLoaded;
        }

        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            var ackConfigSave = new AnmAdccConfigurationSave(this.Configuration);
            // Success means the reply is an NnmAck; a reply of any other type, or no reply, gives
            // false.
            return NnmCommHelper.DoNnmTransaction(ct, connection, ackConfigSave) as NnmAck != null;
        }

        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            // Always returns true, even when globalConfig or XrtSettings is absent and nothing is
            // read.
            var rootElement = xDoc.Element("globalConfig");
            if (rootElement != null)
            {
                XElement xrtSettings = rootElement.Element("XrtSettings");
                if (xrtSettings != null)
                {
                    // A new object is made only when XrtSettings exists, and each element that is
                    // missing or fails to parse keeps the AdccConfiguration default rather than
                    // the earlier value. Without XrtSettings the previous Configuration, possibly
                    // null, stays in place.
                    Configuration = new AdccConfiguration();
                    XElement node;

                    #region AdccConfiguration
                    node = xrtSettings.Element("NumberTalkPaths");
                    int numberTalkPaths;
                    if (node != null && int.TryParse(node.Value, out numberTalkPaths))
                    {
                        Configuration.NumberTalkPaths = numberTalkPaths;
                    }

                    node = xrtSettings.Element("XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS");
                    int hangupAdjustment;
                    if (node != null && int.TryParse(node.Value, out hangupAdjustment))
                    {
                        Configuration.XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS = hangupAdjustment;
                    }

                    node = xrtSettings.Element("EnableUserAuthentication");
                    bool enableUserAuth;
                    // bool.TryParse ignores case, so it accepts both the lower-case text that
                    // SaveToXml writes and forms such as "True"; other text, for example "1", is
                    // skipped.
                    if (node != null && bool.TryParse(node.Value, out enableUserAuth))
                    {
                        Configuration.EnableUserAuthentication = enableUserAuth;
                    }

                    node = xrtSettings.Element("EnableClientAtrStreaming");
                    bool enableAtrStreaming;
                    if (node != null && bool.TryParse(node.Value, out enableAtrStreaming))
                    {
                        Configuration.EnableClientAtrStreaming = enableAtrStreaming;
                    }

                    node = xrtSettings.Element("ClientTcpControlPort");
                    int tcpControlPort;
                    if (node != null && int.TryParse(node.Value, out tcpControlPort))
                    {
                        Configuration.ClientTcpControlPort = tcpControlPort;
                    }

                    node = xrtSettings.Element("ClientUdpStartPort");
                    int clientUdpStartPort;
                    if (node != null && int.TryParse(node.Value, out clientUdpStartPort))
                    {
                        Configuration.ClientUdpStartPort = clientUdpStartPort;
                    }

                    node = xrtSettings.Element("PRIVATE_CALL_TIMER_MS");
                    int privateTimerMs;
                    if (node != null && int.TryParse(node.Value, out privateTimerMs))
                    {
                        Configuration.PRIVATE_CALL_TIMER_MS = privateTimerMs;
                    }

                    node = xrtSettings.Element("QUEUE_CALL_TIMEOUT_MS");
                    int queueCallTimeoutMs;
                    if (node != null && int.TryParse(node.Value, out queueCallTimeoutMs))
                    {
                        Configuration.QUEUE_CALL_TIMEOUT_MS = queueCallTimeoutMs;
                    }

                    node = xrtSettings.Element("SuidPoolConfig");
                    // An empty element is skipped so SuidPool keeps its default; any non-empty
                    // text is passed to GetIntegerRange unchanged.
                    if (node != null && !string.IsNullOrEmpty(node.Value))
                    {
                        Configuration.SuidPool = AdccConfiguration.GetIntegerRange(node.Value);
                    }

                    node = xrtSettings.Element("AllowBridgedConnection");
                    bool enableAllowBridgedConnection;
                    if (node != null && bool.TryParse(node.Value, out enableAllowBridgedConnection))
                    {
                        Configuration.AllowBridgedConnection = enableAllowBridgedConnection;
                    } 
                    #endregion

                }

                XElement ntiSettings = rootElement.Element("Nti");
                if (ntiSettings != null)
                {
                    XElement node = ntiSettings.Element("TRUSTED_CONNECTION_PORT");
                    int torririxTcpPort;
                    // The Configuration check covers the case where XrtSettings was absent and
                    // nothing had set Configuration; the port is then ignored. When XrtSettings
                    // was present, the port lands on the object built above.
                    if ((node != null) && (Configuration != null) && int.TryParse(node.Value, out torririxTcpPort))
                    {
                        Configuration.TorririxTcpListenPort = torririxTcpPort;
                    }
                }
            }

            return true;
        }

        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            // Configuration is dereferenced unconditionally, so it must be set. Booleans go
            // through ToLowerInvariant so "True" becomes "true". The element is built even when
            // globalConfig is missing; in that case nothing is written and true is still returned.
            XElement xrtSettings = new XElement("XrtSettings",
                new XElement("NumberTalkPaths", Configuration.NumberTalkPaths.ToString(CultureInfo.InvariantCulture)),
                new XElement("XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS",
                    Configuration.XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("EnableUserAuthentication",
                    Configuration.EnableUserAuthentication.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("EnableClientAtrStreaming",
                    Configuration.EnableClientAtrStreaming.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("ClientTcpControlPort",
                    Configuration.ClientTcpControlPort.ToString(CultureInfo.InvariantCulture)),
                new XElement("ClientUdpStartPort",
                    Configuration.ClientUdpStartPort.ToString(CultureInfo.InvariantCulture)),
                new XElement("PRIVATE_CALL_TIMER_MS",
                    Configuration.PRIVATE_CALL_TIMER_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("QUEUE_CALL_TIMEOUT_MS",
                    Configuration.QUEUE_CALL_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("AllowBridgedConnection",
                    Configuration.AllowBridgedConnection.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()));

            string suidPoolStr = AdccConfiguration.GetRangeString(Configuration.SuidPool);
            // SuidPoolConfig is appended last, unlike its place in LoadFromXml; the order does not
            // matter to the reader because it looks up elements by name.
            xrtSettings.Add(new XElement("SuidPoolConfig", suidPoolStr));

            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                // Replace what's currently there
                var xrtSettingsEntry = globalConfig.Element("XrtSettings");
                if (xrtSettingsEntry != null)
                {
                    // Removing the whole element also drops any UserRoles child that
                    // ConfigAdapterXrtUserRolesI18N.SaveToXml placed inside it, so that adapter
                    // has to save after this one for both to remain. The new element is then
                    // appended at the end of globalConfig.
                    xrtSettingsEntry.Remove();
                }
                globalConfig.Add(xrtSettings);

                // Insert Nti Settings (if they don't exist)
                XElement ntiSettings = globalConfig.Element("Nti");
                if (ntiSettings == null)
                {
                    // Only TRUSTED_CONNECTION_PORT is touched below; any other children of an
                    // existing Nti element are kept.
                    globalConfig.Add(new XElement("Nti"));
                    ntiSettings = globalConfig.Element("Nti");
                }

                XElement node = ntiSettings.Element("TRUSTED_CONNECTION_PORT");
                if (node != null)
                {
                    // Updating the existing node in place keeps its position among the Nti
                    // children.
                    node.Value = Configuration.TorririxTcpListenPort.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    ntiSettings.Add(new XElement("TRUSTED_CONNECTION_PORT",
                        Configuration.TorririxTcpListenPort.ToString(CultureInfo.InvariantCulture)));    
                }
            }

            return true;
        }
    }
}
