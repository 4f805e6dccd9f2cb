/*
 * Keeps a record of connected devices' type and hardware platform, keyed by serial number, and
 * persists it as an XML file in a Features subfolder of the given root. The constructor creates
 * that folder if needed and loads the file. Each AddDeviceInfo replaces any entry with the same
 * serial number and then rewrites the whole file on a background task. The dictionary is guarded
 * by locking on itself, and writeLocker keeps two background writes from using the file at the
 * same time. The connection overload and the loader swallow exceptions, so bad input leaves an
 * entry out rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.ComEnum;

namespace SytaDor.Features.Disconnected
{
    public class CpDeviceInfoCache
    {
        private const string XmlDeviceInfoCacheRootNode = "DeviceInfoCache";
        private const string XmlDeviceInfoNode = "DeviceInfo";
        private const string XmlDeviceInfoSerialNumberNode = "SerialNumber";
        private const string XmlDeviceInfoDevTypeNode = "DeviceType";
        private const string XmlDeviceInfoHwPlatformNode = "HardwarePlatform";

        public string OutputFolder { get; set; }
        /// <summary>
        /// Returns a new array copied under the lock, so callers can enumerate it while other
        /// threads add entries.
        /// </summary>
        public CpDeviceInfo[] DeviceInfos
        {
            get
            {
                lock (diCache)
                {
                    return diCache.Values.ToArray<CpDeviceInfo>();
                }
            }
        }

        private const String DiCacheFolderName = "Features";
        private const String DiCacheFileName = "DeviceInfoCache.xml";
        private readonly string deviceInfoCacheOutputPath = "";

        /// <summary>
        /// Holds at most one entry per serial number; a later add with the same key replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<String, CpDeviceInfo> diCache = new Dictionary<string, CpDeviceInfo>();
        private Object writeLocker = new Object();

        public CpDeviceInfoCache(string rootOutputFolder)
        {
            OutputFolder = Path.Combine(rootOutputFolder, DiCacheFolderName);
            if (!Directory.Exists(OutputFolder))
            {
                Directory.CreateDirectory(OutputFolder);
            }
            deviceInfoCacheOutputPath = Path.Combine(OutputFolder, DiCacheFileName);

            // Loading here means DeviceInfos reflects the file from earlier runs before the first
            // add.
            LoadFromXml();
        }

        public void AddDeviceInfo(NtiNetConnection netCon)
        {
            // Only these two app types and XRT record anything; for any other app type the call
            // does nothing.
            if (AppIdentifier.Instance.AppType == DeviceTypeEnum.DRARIZA ||       // Cp or Route in RouteMode
                AppIdentifier.Instance.AppType == DeviceTypeEnum.TORRIRIX)           // Route in DataMode
            {
                // An entry is taken only from a connection that is Connected and has attempted
                // downloads; otherwise nothing is added.
                if (netCon != null && netCon.Status == NtiNetConnection.NncStatus.Connected && netCon.IsDownloadsAttempted)
                {
                    // track device info
                    try
                    {
                        CpDeviceInfo di = new CpDeviceInfo();
                        di.SerialNumber = netCon.SiteInfoCache.NtiKey;
                        di.HwPlatform = netCon.SiteInfoCache.HwPlatform;
                        di.DeviceType = netCon.Args.Device;
                        AddDeviceInfo(di);
                    }
                    catch (Exception)
                    { }
                }
            }
            else if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT)      // Route
            {
                // This branch has no connection-state check and always records the type as XRT; a
                // null netCon or SiteInfoCache throws, and the empty catch absorbs it.
                try
                {
                    CpDeviceInfo di = new CpDeviceInfo();
                    di.SerialNumber = netCon.SiteInfoCache.NtiKey;
                    di.HwPlatform = netCon.SiteInfoCache.HwPlatform;
                    di.DeviceType = DeviceTypeEnum.XRT;
                    AddDeviceInfo(di);
                }
                catch (Exception)
                { }
            }
        }

        public void AddDeviceInfo(CpDeviceInfo di)
        {
            if (di != null)
            {
                lock (diCache)
                {
                    // A null SerialNumber makes the dictionary throw ArgumentNullException, and
                    // this overload does not catch it.
                    if (diCache.ContainsKey(di.SerialNumber))
                    {
                        diCache.Remove(di.SerialNumber);
                    }
                    diCache.Add(di.SerialNumber, di);
                }

                // write changes in a task
                Task.Factory.StartNew(
                    () => { WriteToXml(); },
                    CancellationToken.None,  // no cancellation token
                    TaskCreationOptions.None, // None create child tasks detached from the current task
                    TaskScheduler.Default); // Default 
            }
        }

        private void WriteToXml()
        {
            List<CpDeviceInfo> diList = null;
            lock (diCache)
            {
                diList = new List<CpDeviceInfo>(diCache.Values);
            }
            // The snapshot is taken under the dictionary lock and the file is written under a
            // separate lock, so adds are not blocked while the file is written.
            lock (writeLocker)
            {
                // <?xml version="1.0" encoding="UTF-8" standalone="no" ?>
                // <DeviceInfoCache>
                //     <DeviceInfo>
                //         <SerialNumber>W1234567</SerialNumber>
                //         <DeviceType>XRT</DeviceType>
                //         <HardwarePlatform>Mcp40</HardwarePlatform>
                //     </DeviceInfo>
                // </DeviceInfoCache>

                using (XmlWriter writer = XmlWriter.Create(deviceInfoCacheOutputPath))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(XmlDeviceInfoCacheRootNode);
                    foreach (CpDeviceInfo di in diList)
                    {
                        writer.WriteStartElement(XmlDeviceInfoNode);
                        writer.WriteElementString(XmlDeviceInfoSerialNumberNode, di.SerialNumber);
                        writer.WriteElementString(XmlDeviceInfoDevTypeNode, di.DeviceType.ToString());
                        // Both enums are saved by name; LoadFromXml parses them back from these
                        // names.
                        writer.WriteElementString(XmlDeviceInfoHwPlatformNode, di.HwPlatform.ToString());
                        writer.WriteEndElement(); // DeviceInfo
                    }
                    writer.WriteEndElement(); // Root

                    // end the XML doc (closes unclosed tags)
                    writer.WriteEndDocument();
                }
            }
        }

        private void LoadFromXml()
        {
            lock (diCache)
            {
                diCache.Clear();
                if (File.Exists(deviceInfoCacheOutputPath))
                {
                    // An unreadable or malformed file, or one without a root, ends the load with
                    // the cache left empty.
                    try
                    {
                        XDocument doc = XDocument.Load(deviceInfoCacheOutputPath);
                        foreach (XElement element in doc.Root.Descendants(XmlDeviceInfoNode))
                        {
                            // A DeviceInfo element missing any of the three children throws on
                            // .Value and is skipped alone.
                            try
                            {
                                CpDeviceInfo di = new CpDeviceInfo();
                                di.SerialNumber = element.Element(XmlDeviceInfoSerialNumberNode).Value;
                                string devType = element.Element(XmlDeviceInfoDevTypeNode).Value;
                                DeviceTypeEnum dt;
                                // A device type name not found in CacheDict leaves DeviceType at
                                // its default, but the entry is still added.
                                if (DeviceTypeExtension.CacheDict.TryGetValue(devType, out dt))
                                {
                                    di.DeviceType = dt;
                                }
                                string hwPltStr = element.Element(XmlDeviceInfoHwPlatformNode).Value;
                                NnmNtiInfoResp.HwPlatformType hwPlt;
                                // The parse ignores case; a value that fails to parse keeps the
                                // default platform.
                                if (Enum.TryParse<NnmNtiInfoResp.HwPlatformType>(hwPltStr, true, out hwPlt))
                                {
                                    di.HwPlatform = hwPlt;
                                }

                                // add to target platform cache
                                if (diCache.ContainsKey(di.SerialNumber.Trim()))
                                {
                                    diCache.Remove(di.SerialNumber.Trim());
                                }
                                diCache.Add(di.SerialNumber.Trim(), di);
                            }
                            catch (Exception)
                            { }
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Serial number plus device type and hardware platform; ToString shows only the serial
        /// number.
        /// </summary>
        public class CpDeviceInfo
        {
            public string SerialNumber { get; set; }
            public DeviceTypeEnum DeviceType { get; set; }
            public NnmNtiInfoResp.HwPlatformType HwPlatform { get; set; }

            public override string ToString()
            {
                return SerialNumber;
            }
        }
    }
}
