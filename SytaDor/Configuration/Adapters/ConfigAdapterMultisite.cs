/*
 * Transfers a list of sites between a device reached over NNM, the SiteList property and the
 * globalConfig/SiteList section of an XML document. It also offers a static count of Site elements
 * that needs no adapter instance. Each Site element carries an alias, network and site ids, a
 * note, an IP address and port, a site key, a timestamp, a hex UID and any number of
 * NEIGHBOR_SITES entries. The XML load builds a new list only when the SiteList element exists,
 * and SaveToXml writes whatever SiteList holds at that time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SytaDor;
using SytaDor.Configuration;
using SytaDor.Util.Communication;
using Trident;
using System.Threading;

namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterMultisite : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        public NtiSiteList SiteList { get; private set; }
        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Leaves SiteList null until a load runs or a list is passed in.
        /// </summary>
        public ConfigAdapterMultisite() { }

        public ConfigAdapterMultisite(NtiSiteList siteList)
        {
            this.SiteList = siteList;
        }
        #endregion // Constructors

        #region From legacy NNM
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmGetSite assignReq = new NnmGetSite();
            NnmSiteReturn obj = null;

            // The request UID is set to NnmGetSite's ALL_SITES constant before sending. An
            // NnmSiteReturn reply then replaces the property, and any other outcome returns false.
            assignReq.UID.val = NnmGetSite.ALL_SITES;

            obj = NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 1500, 3) as NnmSiteReturn;

            if (obj != null)
            {
                this.SiteList = obj.SiteList;
                success = true;
            }
            return success;

        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmSaveSite assignReq = new NnmSaveSite(this.SiteList);

            // Unlike the other adapters, any non-null reply counts as success, not only an NnmAck.
            // The wait value is the shared REBOOT_TIMEOUT_MS instead of a fixed number.
            success = (NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, SytaDor.Util.CommonConfig.REBOOT_TIMEOUT_MS, 3) != null);

            return success;
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var siteListEle = globalConfig.Element("SiteList");
                if (siteListEle != null)
                {
                    // A new list is made only here, so a document without a SiteList element
                    // leaves the previous list in place.
                    this.SiteList = new NtiSiteList();

                    var siteEles = siteListEle.Elements("Site");
                    foreach (var siteEle in siteEles)
                    {
                        NtiSite site = new NtiSite();
                        // Each Site element becomes one list entry, even if all of its children
                        // are missing or fail to parse.
                        SiteList.Add(site);

                        var aliasEle = siteEle.Element("Alias");
                        if (aliasEle != null)
                        {
                            site.Alias = aliasEle.Value;
                        }

                        var netIdEle = siteEle.Element("NetworkId");
                        int netIdInt32;
                        if (netIdEle != null && Int32.TryParse(netIdEle.Value, out netIdInt32))
                        {
                            site.NetworkId = netIdInt32;
                        }

                        var siteIdEle = siteEle.Element("SiteId");
                        Int32 siteIdInt32;
                        if (siteIdEle != null && Int32.TryParse(siteIdEle.Value, out siteIdInt32))
                        {
                            site.SiteId = siteIdInt32;
                        }

                        var noteEle = siteEle.Element("Note");
                        if (noteEle != null)
                        {
                            site.Note = noteEle.Value;
                        }

                        var ipEle = siteEle.Element("IPAddress");
                        System.Net.IPAddress ipAddr;
                        if (ipEle != null && System.Net.IPAddress.TryParse(ipEle.Value, out ipAddr))
                        {
                            site.IP = ipAddr.GetAddressBytes();
                        }

                        var ipPortEle = siteEle.Element("IPPort");
                        int ipPort;
                        if (ipPortEle != null && Int32.TryParse(ipPortEle.Value, out ipPort))
                        {
                            site.IPPort = ipPort;
                        }

                        var siteKeyEle = siteEle.Element("SiteKey");
                        if (siteKeyEle != null)
                        {
                            site.SiteKey = siteKeyEle.Value;
                        }

                        var timestampEle = siteEle.Element("timestamp");
                        ulong timestampVal;
                        if (timestampEle != null && UInt64.TryParse(timestampEle.Value, out timestampVal))
                        {
                            site.timestamp = timestampVal;
                        }

                        var uidEle = siteEle.Element("UID");
                        if (uidEle != null)
                        {
                            // The UID text is not checked first, so an exception from the hex
                            // conversion or from building the Tuuid ends the load.
                            var uidBytes = ByteShift.FromHexString(uidEle.Value);
                            site.UID = new Tuuid(uidBytes);
                        }

                        // Neighbor Sites
                        var neighEles = siteEle.Descendants("NEIGHBOR_SITES").ToArray();
                        // The array length equals the number of elements found, and entries that
                        // fail to parse stay 0. For example, the values "4", "x", "7" give {4, 0,
                        // 7}.
                        site.NEIGHBOR_SITES = new int[neighEles.Length];
                        for (int i = 0; i < neighEles.Length; i++)
                        {
                            int neigh;
                            if (Int32.TryParse(neighEles[i].Value, out neigh))
                            {
                                site.NEIGHBOR_SITES[i] = neigh;
                            }
                        }

                    }
                }
            }
            // An empty SiteList element gives an empty list and true. A missing one returns true
            // only if a list was already held.
            return this.SiteList != null;
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var siteListEleExist = globalConfig.Element("SiteList");
                if (siteListEleExist != null)
                {
                    // The old section is removed first, so globalConfig holds a single SiteList
                    // once the new one is appended at its end.
                    siteListEleExist.Remove();
                }

                // Alias is passed as is, so a null alias gives an empty element, but Note and
                // SiteKey have ToString called on them and must be non-null. The IPAddress
                // constructor needs a 4- or 16-byte array. Neighbour ids are written as repeated
                // NEIGHBOR_SITES children of Site, the shape LoadFromXml reads back.
                var siteListEle =
                    new System.Xml.Linq.XElement("SiteList",
                        from site in this.SiteList
                        select new System.Xml.Linq.XElement("Site",

                        new System.Xml.Linq.XElement("Alias", site.Alias),
                        new System.Xml.Linq.XElement("NetworkId", site.NetworkId.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("SiteId", site.SiteId.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("Note", site.Note.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("IPAddress", (new System.Net.IPAddress(site.IP)).ToString()),
                        new System.Xml.Linq.XElement("IPPort", site.IPPort.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("SiteKey", site.SiteKey.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("timestamp", site.timestamp.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("UID", ByteShift.ToHexString(site.UID.ToByteArray(), true)),
                        from x in site.NEIGHBOR_SITES
                        select new System.Xml.Linq.XElement("NEIGHBOR_SITES", x)
                    )
                );
                globalConfig.Add(siteListEle);
            }
            return true;
        }
        #endregion


        /// <summary>
        /// Returns 0 for a null document or when globalConfig or SiteList is absent. Otherwise it
        /// returns the number of direct Site children.
        /// </summary>
        public static int GetSiteListCount(System.Xml.Linq.XDocument xDoc)
        {
            int count = 0;
            if (xDoc != null)
            {
                var globalConfig = xDoc.Element("globalConfig");
                if (globalConfig != null)
                {
                    var siteListEle = globalConfig.Element("SiteList");
                    if (siteListEle != null)
                    {
                        count = siteListEle.Elements("Site").Count();
                    }
                }
            }
            return count;
        }
    }
}
