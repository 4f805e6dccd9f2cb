/*
 * Carries a FailoverConfig between a device reached over NNM and two sibling sections under an XML
 * document's globalConfig element. FailoverConfig holds the role, the active and inactive
 * controller addresses, the subnet mask, the gateway and two DNS addresses. FailoverNetConfig
 * holds the primary and secondary failover-network addresses, and both sections map onto the one
 * Config object. Loads replace Config and saves read it, so a save writes what the last load or
 * the constructor supplied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SytaDor;
using SytaDor.Util.Communication;
using SytaDor.Failover;
using System.Threading;
namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterFailoverConfig : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        /// <summary>
        /// SaveToXml calls ToString on every member it writes, so this object and its string
        /// members must be non-null by then.
        /// </summary>
        public SytaDor.Failover.FailoverConfig Config { get; private set; }
        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Leaves Config null until a load runs.
        /// </summary>
        public ConfigAdapterFailoverConfig() { }

        public ConfigAdapterFailoverConfig(SytaDor.Failover.FailoverConfig failoverConfig)
        {
            this.Config = failoverConfig;
        }
        #endregion // Constructors

        #region From legacy NNM
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmFailoverConfigReq req = new NnmFailoverConfigReq();


            // An NnmFailoverConfigResp reply replaces Config. No reply, or another reply type,
            // returns false and keeps the old value.
            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, req, 1500, 3) as NnmFailoverConfigResp;
            if (obj != null)
            {
                this.Config = obj.Config;
                success = true;
            }
            return success;

        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmFailoverConfigSet assignReq = new NnmFailoverConfigSet();
            assignReq.Config = this.Config;

            // Any reply other than NnmAck, including none, counts as failure.
            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 1500, 3) as NnmAck;
            if (obj != null)
            {
                success = true;
            }
            return success;
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // Config is reset before reading, so values missing from the document take the
            // object's defaults instead of earlier values. The method returns true even when
            // nothing is found.
            this.Config = new SytaDor.Failover.FailoverConfig();

            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var configEle = globalConfig.Element("FailoverConfig");
                if (configEle != null)
                {
                    FailoverRole foEnm;
                    long subnetMaskLng;

                    var foRole = configEle.Element("failoverRole");
                    if (foRole != null)
                    {
                        // An unrecognised role name is skipped and the default role stays.
                        if (Enum.TryParse<FailoverRole>(foRole.Value, out foEnm))
                            this.Config.foRole = foEnm;
                    }

                    var ipEle = configEle.Element("activeControllerNetAddr");
                    if (ipEle != null)
                    {
                        this.Config.activeIp = ipEle.Value;
                    }

                    ipEle = configEle.Element("inactiveControllerNetAddr");
                    if (ipEle != null)
                    {
                        this.Config.inactiveIp = ipEle.Value;
                    }

                    var subnetEle = configEle.Element("subnetMask");
                    if (subnetEle != null && long.TryParse(subnetEle.Value, out subnetMaskLng))
                    {
                        this.Config.subnetMask = subnetMaskLng;
                    }

                    ipEle = configEle.Element("defaultGatewayNetAddr");
                    if (ipEle != null)
                    {
                        this.Config.gateWay = ipEle.Value;
                    }

                    ipEle = configEle.Element("dns1NetAddr");
                    if (ipEle != null)
                    {
                        this.Config.dns1 = ipEle.Value;
                    }

                    ipEle = configEle.Element("dns2NetAddr");
                    if (ipEle != null)
                    {
                        this.Config.dns2 = ipEle.Value;
                    }
                }
                // The failover-network addresses sit in a separate sibling section, which is read
                // even when FailoverConfig is absent.
                var failNetConfigEle = globalConfig.Element("FailoverNetConfig");
                if (failNetConfigEle != null)
                {
                    var ipAddrEle = failNetConfigEle.Element("primaryFailoverNetAddr");
                    if (ipAddrEle != null)
                    {
                        this.Config.primaryFailoverNetIp = ipAddrEle.Value;
                    }

                    ipAddrEle = failNetConfigEle.Element("secondaryPeerFailoverNetAddr");
                    if (ipAddrEle != null)
                    {
                        this.Config.secondaryFailoverNetIp = ipAddrEle.Value;
                    }
                }
            }
            return true;
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // If globalConfig is missing nothing is written, but true is still returned.
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                // These element names must match the ones LoadFromXml looks up, or a round trip
                // loses the field.
                var configEle = new System.Xml.Linq.XElement("FailoverConfig",
                    new System.Xml.Linq.XElement("failoverRole", this.Config.foRole.ToString()),
                    new System.Xml.Linq.XElement("activeControllerNetAddr", this.Config.activeIp.ToString(CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XElement("inactiveControllerNetAddr", this.Config.inactiveIp.ToString(CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XElement("subnetMask", this.Config.subnetMask.ToString(CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XElement("defaultGatewayNetAddr", this.Config.gateWay.ToString(CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XElement("dns1NetAddr", this.Config.dns1.ToString(CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XElement("dns2NetAddr", this.Config.dns2.ToString(CultureInfo.InvariantCulture))
                 );

                var failNetConfigEle = new System.Xml.Linq.XElement("FailoverNetConfig",
                        new System.Xml.Linq.XElement("primaryFailoverNetAddr", this.Config.primaryFailoverNetIp.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("secondaryPeerFailoverNetAddr", this.Config.secondaryFailoverNetIp.ToString(CultureInfo.InvariantCulture))
                        );

                // remove if exist already and add new one at the end
                var currConfigEle = globalConfig.Element("FailoverConfig");
                // Both existing sections are removed before the new ones are appended. The
                // document then keeps one copy of each, and they become the last two children of
                // globalConfig, FailoverConfig first.
                if (currConfigEle != null)
                {
                    currConfigEle.Remove();
                }
                var currFoNetEle = globalConfig.Element("FailoverNetConfig");
                if (currFoNetEle != null)
                {
                    currFoNetEle.Remove();
                }

                globalConfig.Add(configEle);
                globalConfig.Add(failNetConfigEle);
            }
            return true;
        }

        #endregion

    }
}
