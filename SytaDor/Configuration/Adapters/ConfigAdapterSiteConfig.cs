/*
 * Moves a site-wide NtiConfig between a live controller and a globalConfig XML document, holding
 * it in the SiteConfig property that all four operations share. LoadLegacy and SaveLegacy each run
 * one request/reply transaction over a connection and carry the whole configuration in a single
 * message. LoadFromXml and SaveToXml instead map it field by field onto children of an Nti
 * element, with two id elements placed beside it. Both load methods replace SiteConfig with a new
 * object, and both save methods read whatever SiteConfig holds at that moment, so a save must
 * follow a load or the constructor that takes a configuration. XML round trips depend on the two
 * XML methods agreeing on element names, invariant-culture numbers, lowercase booleans, enum names
 * and the fixed array shapes the loader allocates.
 */
using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.Communication;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace SytaDor.Configuration.Adapters
{
    /// <summary>
    /// Adapter that moves site-wide settings between NtiConfig, the live controller and the
    /// globalConfig XML document.
    /// </summary>
    public class ConfigAdapterSiteConfig : ConfigAdapter
    {
        /// <summary>
        /// Each load method assigns a whole new object here rather than editing the current one. A
        /// reference to SiteConfig taken before a load therefore keeps pointing at the old
        /// configuration. The value stays null after the parameterless constructor until
        /// LoadFromXml runs or LoadLegacy gets a matching reply.
        /// </summary>
        public NtiConfig SiteConfig { get; private set; }

        /// <summary>
        /// Leaves SiteConfig null until one of the load methods runs.
        /// </summary>
        public ConfigAdapterSiteConfig()
        {
        }

        /// <summary>
        /// Wraps a configuration that is already built, ready for SaveLegacy or SaveToXml without a
        /// load first.
        /// </summary>
        public ConfigAdapterSiteConfig(NtiConfig siteConfig)
        {
            // Nothing is validated or loaded here, so the save methods send or write exactly the
            // state the given configuration already has.
            this.SiteConfig = siteConfig;
        }

        /// <summary>
        /// Asks the live controller for its configuration and rebuilds SiteConfig from the returned
        /// bytes. Returns false and leaves SiteConfig unchanged when the reply is missing or of
        /// another message type.
        /// </summary>
        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            // Starts false, so only a reply of the expected type, followed by a decode that does
            // not throw, turns it true.
            bool retVal = false;
            // The request is sent as its default constructor builds it; this method sets nothing
            // on it.
            NnmGetConfig cfgRq = new NnmGetConfig();
            // The as-cast turns any other reply type into null, so an unexpected response counts
            // the same as none.
            NnmConfigReturn cfgRsp = NnmCommHelper.DoNnmTransaction(ct, connection, cfgRq) as NnmConfigReturn;
            // The config byte array from the reply is used as it is. No length or header check
            // happens before it is handed to the decoder.
            if (cfgRsp != null)
            {
                // The stream is left open here. It holds only the reply buffer and no
                // operating-system resource.
                MemoryStream ms = new MemoryStream(cfgRsp.config);
                // All decoding happens inside the NtiConfig stream constructor. If that throws,
                // the exception leaves this method before the assignment, so SiteConfig keeps its
                // earlier value and no false is returned.
                SiteConfig = new NtiConfig(ms);
                retVal = true;
            }
            // Callers get no detail on why a load failed. A false covers both a missing reply and
            // one of the wrong type, while a decode failure shows up as an exception instead.
            return retVal;
        }

        /// <summary>
        /// Pushes SiteConfig to the controller. Success means only that an NnmAck came back; any
        /// other reply or none gives false.
        /// </summary>
        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            // Stays false unless an NnmAck arrives. A negative or different reply has no separate
            // path; it simply fails the as-cast below.
            bool saved = false;
            // SiteConfig must be set, through the constructor or a prior load, before saving.
            NnmSaveConfig cfgRq = new NnmSaveConfig(SiteConfig);
            // The reboot-length timeout is passed because the controller is expected to take that
            // long before it acknowledges a saved configuration; a normal timeout could report
            // failure for a save that went through.
            NnmAck response = NnmCommHelper.DoNnmTransaction(ct, connection, cfgRq, CommonConfig.REBOOT_TIMEOUT_MS) as NnmAck;
            // Any NnmAck counts as success. None of its fields is read, so the content of the
            // acknowledgement never changes the result.
            saved = response != null ? true : false;
            return saved;
        }

        /// <summary>
        /// Rebuilds SiteConfig from the XML. Most settings follow one pattern: take the first
        /// direct child with that exact name, parse its text with the TryParse for the field's
        /// type, and assign only on success. A missing, empty or malformed element therefore keeps
        /// the default from the fresh object. When an element name repeats, only the first
        /// occurrence is read. The arrays, the FQWT table and the three address strings follow
        /// their own rules, noted where they are read.
        /// </summary>
        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            // A fresh NtiConfig is created first. Every element that is missing or fails to parse
            // therefore leaves that field at its constructor default rather than at any value from
            // an earlier load.
            SiteConfig = new NtiConfig();

            // A document without a globalConfig root, or without an Nti child, still returns true
            // and yields an all-default configuration; callers cannot tell this apart from a full
            // load.
            XElement root = xDoc.Element("globalConfig");
            // Element matches the exact, case-sensitive local name with no namespace. A root
            // spelled differently or placed in a namespace counts as missing, and the method goes
            // straight to returning true.
            if (root != null)
            {
                // rootElement is a scratch variable reused for every lookup below. Each block
                // assigns it before testing it, so a value found for one setting never carries
                // over to the next.
                var rootElement = root.Element("LOCAL_NET_ID");
                // int.TryParse here uses the default integer style and the current culture.
                // Surrounding whitespace and a leading sign are accepted, but a decimal point, a
                // thousands separator or hex text makes the parse fail, and the default stays.
                int localNetId;
                // The two ids live directly under globalConfig, not under Nti, and SaveToXml
                // writes them back at that same level.
                if (rootElement != null && int.TryParse(rootElement.Value, out localNetId)) SiteConfig.LOCAL_NET_ID = localNetId;

                // LOCAL_SITE_ID is read exactly like LOCAL_NET_ID. A value beyond the int range,
                // such as 3000000000, fails the parse and leaves the default in place.
                rootElement = root.Element("LOCAL_SITE_ID");
                int localSiteId;
                // When either id element is absent, the new object's default is what SaveToXml
                // will later write back under that name.
                if (rootElement != null && int.TryParse(rootElement.Value, out localSiteId)) SiteConfig.LOCAL_SITE_ID = localSiteId;

                // All remaining settings live under the Nti child; each is applied only when
                // present and parseable.
                XElement element = root.Element("Nti");
                // Without an Nti child, only the two ids can have come from the file. Every other
                // field keeps the fresh object's default, including FQWT and RF_NEIGHBOR_SITES,
                // which are otherwise always replaced.
                if (element != null)
                {
                    // This setting goes through long.TryParse, so a value above the int range,
                    // such as 5000000000, loads here. The settings parsed with int.TryParse reject
                    // such a value and keep their default.
                    rootElement = element.Element("GROUP_CALL_HANG_TIME_MS");
                    long gValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out gValue)) SiteConfig.GROUP_CALL_HANG_TIME_MS = gValue;
                    // ARB_Q_TIME_MS is also parsed as long. Empty text, as from an empty element,
                    // fails the parse and keeps the default rather than storing 0.
                    rootElement = element.Element("ARB_Q_TIME_MS");
                    long aqValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out aqValue)) SiteConfig.ARB_Q_TIME_MS = aqValue;
                    // Ports are taken as any int. No 0 to 65535 range is enforced in this method,
                    // so a value such as 70000 loads unchanged.
                    rootElement = element.Element("P2P_LISTEN_PORT");
                    int p2pLpValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out p2pLpValue)) SiteConfig.P2P_LISTEN_PORT = p2pLpValue;
                    // P2P_LISTENERS is read with the same int pattern. A negative number such as
                    // -1 parses and is stored, since nothing here checks the sign.
                    rootElement = element.Element("P2P_LISTENERS");
                    int p2pLValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out p2pLValue)) SiteConfig.P2P_LISTENERS = p2pLValue;
                    // SaveToXml writes each array entry as its own ControlChListDisplay element in
                    // order, so a 3-entry array returns as 3 siblings. An empty array writes no
                    // element, and on the next load the presence check then keeps the constructor
                    // default instead of an empty array.
                    rootElement = element.Element("ControlChListDisplay");
                    // The presence check looks only for a direct child, but the values are
                    // gathered with Descendants, so nested elements of the same name are included
                    // too. Unparseable entries become 0, so the array length always equals the
                    // number of matching elements.
                    if (rootElement != null) SiteConfig.ControlChListDisplay = (from x in element.Descendants("ControlChListDisplay") select ( int.TryParse(x.Value, out int i) ? i : 0 )).ToArray();
                    // Text such as 1, 0, yes or on is not accepted by bool.TryParse, and the
                    // default stays. Surrounding whitespace is allowed.
                    rootElement = element.Element("DoTimedRollOver");
                    bool rollValue;
                    // bool.TryParse accepts "true"/"false" in any case, which is why save can
                    // write the lowercase form.
                    if (rootElement != null && bool.TryParse(rootElement.Value, out rollValue)) SiteConfig.DoTimedRollOver = rollValue;
                    // The hour is stored as it was parsed. Nothing in this method checks it
                    // against 0 to 23.
                    rootElement = element.Element("RoHour");
                    int hourValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out hourValue)) SiteConfig.RoHour = hourValue;
                    // RoMinute pairs with RoHour but is read on its own. If one element is
                    // missing, the other still loads, so the pair can mix a file value with a
                    // default. Nothing here checks the minute against 0 to 59.
                    rootElement = element.Element("RoMinute");
                    int minuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out minuteValue)) SiteConfig.RoMinute = minuteValue;
                    // Parsed as a full int with no masking or range limit, so a value such as 300
                    // loads unchanged.
                    rootElement = element.Element("OTA_NETWORK_BYTE");
                    int otaNbValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaNbValue)) SiteConfig.OTA_NETWORK_BYTE = otaNbValue;
                    // CALL_ALERT_RETRY_MS and CALL_ALERT_RETRY both go through long.TryParse
                    // rather than int.TryParse. Each keeps its default independently when its own
                    // element is missing.
                    rootElement = element.Element("CALL_ALERT_RETRY_MS");
                    long rmValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out rmValue)) SiteConfig.CALL_ALERT_RETRY_MS = rmValue;
                    rootElement = element.Element("CALL_ALERT_RETRY");
                    long retryValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out retryValue)) SiteConfig.CALL_ALERT_RETRY = retryValue;
                    rootElement = element.Element("ATT_TH_ZERO");
                    double attZeroValue;
                    // This parse uses the invariant culture, the same culture save writes with,
                    // so the decimal separator is a point whatever the machine's locale.
                    if (rootElement != null && double.TryParse(rootElement.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out attZeroValue)) SiteConfig.ATT_TH_ZERO = attZeroValue;
                    // With Float plus AllowThousands in the invariant culture, 1e3 reads as 1000,
                    // and a comma is always treated as a group separator. For example, 1,234.5
                    // reads as 1234.5, and 0,5 reads as 5, not one half.
                    rootElement = element.Element("ATT_TH_ONE");
                    double attOneValue;
                    if (rootElement != null && double.TryParse(rootElement.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out attOneValue)) SiteConfig.ATT_TH_ONE = attOneValue;
                    // ATT_TH_TWO uses the same styles and culture as the other two thresholds, so
                    // all three accept exactly the same text forms.
                    rootElement = element.Element("ATT_TH_TWO");
                    double attTwoValue;
                    if (rootElement != null && double.TryParse(rootElement.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out attTwoValue)) SiteConfig.ATT_TH_TWO = attTwoValue;
                    // ATT_SAMPLE_MS and ATT_SAMPLES are parsed as ints, unlike the three
                    // thresholds just above. A fractional entry such as 2.5 fails here and keeps
                    // the default.
                    rootElement = element.Element("ATT_SAMPLE_MS");
                    int attMsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out attMsValue)) SiteConfig.ATT_SAMPLE_MS = attMsValue;
                    rootElement = element.Element("ATT_SAMPLES");
                    int attSampsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out attSampsValue)) SiteConfig.ATT_SAMPLES = attSampsValue;
                    // OTA_MTU_BYTES and FRAGMENT_SIZE are read independently. Nothing in this
                    // method compares one size with the other.
                    rootElement = element.Element("OTA_MTU_BYTES");
                    int otaMbValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaMbValue)) SiteConfig.OTA_MTU_BYTES = otaMbValue;
                    rootElement = element.Element("FRAGMENT_SIZE");
                    int fragSizeValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fragSizeValue)) SiteConfig.FRAGMENT_SIZE = fragSizeValue;
                    rootElement = element.Element("CONTROLLER_DMRII_ID");
                    int contDmrValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out contDmrValue)) SiteConfig.CONTROLLER_DMRII_ID = contDmrValue;
                    // CALL_END_HANG_TIME_MS goes through int.TryParse, while
                    // GROUP_CALL_HANG_TIME_MS above goes through long.TryParse. The largest text
                    // accepted here is therefore 2147483647.
                    rootElement = element.Element("CALL_END_HANG_TIME_MS");
                    int endValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out endValue)) SiteConfig.CALL_END_HANG_TIME_MS = endValue;
                    // Both limits are read independently of the RF_NEIGHBOR_SITES list further
                    // down. Nothing in this method checks the list length against either of them.
                    rootElement = element.Element("MAX_NEIGHBOR_SITES");
                    int maxNeigh;
                    if (rootElement != null && int.TryParse(rootElement.Value, out maxNeigh)) SiteConfig.MAX_NEIGHBOR_SITES = maxNeigh;
                    rootElement = element.Element("MAX_SITES");
                    int maxSites;
                    if (rootElement != null && int.TryParse(rootElement.Value, out maxSites)) SiteConfig.MAX_SITES = maxSites;
                    // The mixed-case element name must match exactly. A
                    // DATASCHEDULER_STARTUP_DELAY element would not be found, and the default
                    // would stay.
                    rootElement = element.Element("DataScheduler_Startup_Delay");
                    int scheduleor_startup_delay;
                    if (rootElement != null && int.TryParse(rootElement.Value, out scheduleor_startup_delay)) SiteConfig.DataScheduler_Startup_Delay = scheduleor_startup_delay;
                    // The starting port and the socket count that follows are separate settings.
                    // This method neither combines them nor checks the port range they cover
                    // together.
                    rootElement = element.Element("MULTISITE_UDP_STARTING_PORT");
                    int muspValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out muspValue)) SiteConfig.MULTISITE_UDP_STARTING_PORT = muspValue;
                    rootElement = element.Element("MULTISITE_UDP_SOCKET_COUNT");
                    int muscValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out muscValue)) SiteConfig.MULTISITE_UDP_SOCKET_COUNT = muscValue;
                    rootElement = element.Element("MULTISITE_PING_INTERVAL");
                    int mupiValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out mupiValue)) SiteConfig.MULTISITE_PING_INTERVAL = mupiValue;
                    // PRIVATE_CALL_TRY and PRIVATE_CALL_RETRY_INTERVAL_MS are independent. A try
                    // count of 0 or a negative interval parses and is stored as written.
                    rootElement = element.Element("PRIVATE_CALL_TRY");
                    int prValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out prValue)) SiteConfig.PRIVATE_CALL_TRY = prValue;
                    rootElement = element.Element("PRIVATE_CALL_RETRY_INTERVAL_MS");
                    int pirValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out pirValue)) SiteConfig.PRIVATE_CALL_RETRY_INTERVAL_MS = pirValue;
                    // The next three settings use long.TryParse, so values beyond the int range
                    // load for them.
                    rootElement = element.Element("MAX_RESOURCE_AGE_SEC");
                    long mrasValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out mrasValue)) SiteConfig.MAX_RESOURCE_AGE_SEC = mrasValue;
                    rootElement = element.Element("RESOURCE_AGE_SAMPLE_MS");
                    long rasmsValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out rasmsValue)) SiteConfig.RESOURCE_AGE_SAMPLE_MS = rasmsValue;
                    rootElement = element.Element("SESSION_WATCHDOG_INTERVAL_MS");
                    long swimsValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out swimsValue)) SiteConfig.SESSION_WATCHDOG_INTERVAL_MS = swimsValue;

                    // Unlike the scalar settings, this table is always rebuilt. If no FQWT
                    // elements are present it becomes an empty 0-by-5-by-2 array, so the defaults
                    // from the new NtiConfig are replaced rather than kept.
                    XElement[] outerElements = element.Elements("FQWT").ToArray();
                    // The table is always sized as count-of-FQWT by 5 by 2, whatever the file
                    // holds, so each FQWT element may carry at most 5 item2D children and each of
                    // those at most 2 item3D children; any slot the file leaves out keeps the
                    // default of 0.0.
                    SiteConfig.FQWT = new double[outerElements.Length, 5, 2];
                    // i1 follows document order, so the first FQWT element fills the first plane
                    // of the table, FQWT[0, *, *].
                    for (int i1 = 0; i1 < outerElements.Length; i1++)
                    {
                        // Only direct item2D children of this FQWT are counted. Their order gives
                        // the middle index i2.
                        XElement[] innerElements = outerElements[i1].Elements("item2D").ToArray();
                        for (int i2 = 0; i2 < innerElements.Length; i2++)
                        {
                            // Likewise, the direct item3D children give the last index i3. For
                            // example, the second item3D under the third item2D of the first FQWT
                            // fills FQWT[0, 2, 1].
                            XElement[] innerInnerElements = innerElements[i2].Elements("item3D").ToArray();
                            for (int i3 = 0; i3 < innerInnerElements.Length; i3++)
                            {
                                double fqValue;
                                // The parse result is ignored on purpose: a value that does not
                                // parse still writes 0.0 into its slot, because TryParse sets the
                                // out value to zero on failure.
                                double.TryParse(innerInnerElements[i3].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fqValue);
                                SiteConfig.FQWT[i1, i2, i3] = fqValue;
                            }
                        }
                    }

                    // All eight queue settings from here down to NTI_LRRP_Q use this same
                    // case-insensitive NtiFq parse, so each accepts the same set of names.
                    rootElement = element.Element("NTI_NEIGHBOR_SESSION_Q");
                    NtiConfig.NtiFq nnsqInt;
                    // Enum names are matched ignoring case, and a plain number is also accepted by
                    // Enum.TryParse. The property stores the underlying int, so the save path
                    // casts it back to NtiFq to write the name.
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out nnsqInt)) SiteConfig.NTI_NEIGHBOR_SESSION_Q = (int)nnsqInt;
                    // Enum.TryParse also accepts a number that names no NtiFq member, and the cast
                    // then stores that number. On save, the enum's ToString writes the digits
                    // back, so such a value survives a round trip as a number.
                    rootElement = element.Element("NTI_RADIO_EN_DIS_Q");
                    NtiConfig.NtiFq nnrqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out nnrqInt)) SiteConfig.NTI_RADIO_EN_DIS_Q = (int)nnrqInt;
                    rootElement = element.Element("NTI_CALL_ALERT_Q");
                    NtiConfig.NtiFq ncaqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out ncaqInt)) SiteConfig.NTI_CALL_ALERT_Q = (int)ncaqInt;
                    rootElement = element.Element("NTI_GROUP_FILE_TRANSFER_Q");
                    NtiConfig.NtiFq ngftqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out ngftqInt)) SiteConfig.NTI_GROUP_FILE_TRANSFER_Q = (int)ngftqInt;
                    rootElement = element.Element("NTI_PRIVATE_CALL_QUERY_Q");
                    NtiConfig.NtiFq npcq;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out npcq)) SiteConfig.NTI_PRIVATE_CALL_QUERY_Q = (int)npcq;
                    rootElement = element.Element("NTI_REG_Q");
                    NtiConfig.NtiFq nrqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out nrqInt)) SiteConfig.NTI_REG_Q = (int)nrqInt;
                    rootElement = element.Element("NTI_SU_TEXT_Q");
                    NtiConfig.NtiFq nstqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out nstqInt)) SiteConfig.NTI_SU_TEXT_Q = (int)nstqInt;
                    // Because every queue setting shares the NtiFq type, a member added to that
                    // enum becomes a valid value for all eight of them at once.
                    rootElement = element.Element("NTI_LRRP_Q");
                    NtiConfig.NtiFq nlrqInt;
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, true, out nlrqInt)) SiteConfig.NTI_LRRP_Q = (int)nlrqInt;
                    // The OTA ports here and below are plain ints. An empty element fails the
                    // parse, so a blank port keeps its default instead of becoming 0.
                    rootElement = element.Element("OTA_LRRP_PORT");
                    int otaLp;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaLp)) SiteConfig.OTA_LRRP_PORT = otaLp;
                    // OTA_LRRP_CSBK_TRIES is a count read with the same int pattern. Text such as
                    // 3.0 fails, because int.TryParse with the default style does not allow a
                    // decimal point.
                    rootElement = element.Element("OTA_LRRP_CSBK_TRIES");
                    int otaLct;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaLct)) SiteConfig.OTA_LRRP_CSBK_TRIES = otaLct;
                    rootElement = element.Element("OTA_TEXT_PORT");
                    int otaTp;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaTp)) SiteConfig.OTA_TEXT_PORT = otaTp;
                    rootElement = element.Element("OTA_TELEMETRY_PORT");
                    int otaTlp;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaTlp)) SiteConfig.OTA_TELEMETRY_PORT = otaTlp;
                    rootElement = element.Element("OTA_RAW_PORT");
                    int otaRp;
                    if (rootElement != null && int.TryParse(rootElement.Value, out otaRp)) SiteConfig.OTA_RAW_PORT = otaRp;
                    // The TP listen ports are read one at a time. Two settings given the same
                    // number both load, since no uniqueness check is made in this method.
                    rootElement = element.Element("TP_LRRP_LISTEN_PORT");
                    int tpLp;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tpLp)) SiteConfig.TP_LRRP_LISTEN_PORT = tpLp;
                    rootElement = element.Element("TP_PN_LISTEN_PORT");
                    int tpppValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tpppValue)) SiteConfig.TP_PN_LISTEN_PORT = tpppValue;
                    rootElement = element.Element("TP_TEXT_LISTEN_PORT");
                    int tpmlpValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tpmlpValue)) SiteConfig.TP_TEXT_LISTEN_PORT = tpmlpValue;
                    rootElement = element.Element("TP_TELEMETRY_LISTEN_PORT");
                    int tptlpValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tptlpValue)) SiteConfig.TP_TELEMETRY_LISTEN_PORT = tptlpValue;
                    rootElement = element.Element("TP_RAW_LISTEN_PORT");
                    int tprlpValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tprlpValue)) SiteConfig.TP_RAW_LISTEN_PORT = tprlpValue;
                    // PN_SUBSCRIPTION_LIMIT_PER_SOCKET and PN_SOCKET_LIMIT are separate limits.
                    // Their product is neither computed nor checked here.
                    rootElement = element.Element("PN_SUBSCRIPTION_LIMIT_PER_SOCKET");
                    int pspsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out pspsValue)) SiteConfig.PN_SUBSCRIPTION_LIMIT_PER_SOCKET = pspsValue;
                    rootElement = element.Element("PN_SOCKET_LIMIT");
                    int pslValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out pslValue)) SiteConfig.PN_SOCKET_LIMIT = pslValue;
                    // Parsed as an int, so the largest value accepted is 2147483647 milliseconds,
                    // just under 25 days.
                    rootElement = element.Element("PN_SEND_DELAY_MS");
                    int psdmsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out psdmsValue)) SiteConfig.PN_SEND_DELAY_MS = psdmsValue;
                    // Same int pattern. A thousands separator, as in 1,000, fails the parse,
                    // because the default integer style does not allow one.
                    rootElement = element.Element("TMS_MSG_LIMIT_PER_SU");
                    int tmplsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tmplsValue)) SiteConfig.TMS_MSG_LIMIT_PER_SU = tmplsValue;
                    rootElement = element.Element("TMS_MAILBOX_TIMEOUT_MS");
                    int tmstValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out tmstValue)) SiteConfig.TMS_MAILBOX_TIMEOUT_MS = tmstValue;
                    // The enable flag and the address below are read separately. A file can set
                    // the flag to true while the address stays empty or at its default, and this
                    // method does not relate the two.
                    rootElement = element.Element("TP_TMS_ENABLE_FIXED_RESPONSE_ADDR");
                    bool rtmsValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out rtmsValue)) SiteConfig.TP_TMS_ENABLE_FIXED_RESPONSE_ADDR = rtmsValue;
                    rootElement = element.Element("TP_TMS_FIXED_RESPONSE_ADDR");
                    // The address is taken as raw text with no parsing, so an empty element stores
                    // an empty string.
                    if (rootElement != null) SiteConfig.TP_TMS_FIXED_RESPONSE_ADDR = rootElement.Value;
                    // The port paired with the fixed address is read whether or not the enable
                    // flag above is true.
                    rootElement = element.Element("TP_TMS_FIXED_RESPONSE_PORT");
                    int pportValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out pportValue)) SiteConfig.TP_TMS_FIXED_RESPONSE_PORT = pportValue;
                    // A parsed 0 is a real value and is kept. An empty element is different: it
                    // fails the parse and keeps the default.
                    rootElement = element.Element("TMS_DELAY_BEFORE_SEND_MS");
                    int dbssmValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out dbssmValue)) SiteConfig.TMS_DELAY_BEFORE_SEND_MS = dbssmValue;
                    // The LRRP fixed-response settings mirror the TMS ones above: a bool flag, a
                    // raw text address and an int port, each read on its own.
                    rootElement = element.Element("TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR");
                    bool rlrrpValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out rlrrpValue)) SiteConfig.TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR = rlrrpValue;
                    // The address text is stored exactly as in the file, with any whitespace,
                    // since Value is not trimmed.
                    rootElement = element.Element("TP_LRRP_FIXED_RESPONSE_ADDR");
                    if (rootElement != null) SiteConfig.TP_LRRP_FIXED_RESPONSE_ADDR = rootElement.Value;
                    rootElement = element.Element("TP_LRRP_FIXED_RESPONSE_PORT");
                    int futValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out futValue)) SiteConfig.TP_LRRP_FIXED_RESPONSE_PORT = futValue;
                    // LRRP_DELAY_BEFORE_SEND_MS is read with the same int pattern as
                    // TMS_DELAY_BEFORE_SEND_MS.
                    rootElement = element.Element("LRRP_DELAY_BEFORE_SEND_MS");
                    int delayValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out delayValue)) SiteConfig.LRRP_DELAY_BEFORE_SEND_MS = delayValue;
                    // Any int loads here, including 0 or a negative number. No lower bound is
                    // applied in this method.
                    rootElement = element.Element("MAX_BUSY_Q_SIZE");
                    int mbqValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out mbqValue)) SiteConfig.MAX_BUSY_Q_SIZE = mbqValue;
                    // REBOOT_DELAY_MS is just a stored setting here. SaveLegacy does not use it;
                    // it waits on CommonConfig.REBOOT_TIMEOUT_MS instead.
                    rootElement = element.Element("REBOOT_DELAY_MS");
                    int rdValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out rdValue)) SiteConfig.REBOOT_DELAY_MS = rdValue;
                    rootElement = element.Element("REPEATERS_ON");
                    bool roValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out roValue)) SiteConfig.REPEATERS_ON = roValue;
                    // NET_FAC_READ_TIMEOUT_MS and NET_MSG_TIMEOUT are separate timeouts. Each
                    // keeps its default if its own element is missing.
                    rootElement = element.Element("NET_FAC_READ_TIMEOUT_MS");
                    int nfrValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out nfrValue)) SiteConfig.NET_FAC_READ_TIMEOUT_MS = nfrValue;
                    rootElement = element.Element("NET_MSG_TIMEOUT");
                    int nmtValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out nmtValue)) SiteConfig.NET_MSG_TIMEOUT = nmtValue;
                    // NTP_SERVER is a bool flag, separate from the address text read next. A false
                    // flag does not stop the address from loading.
                    rootElement = element.Element("NTP_SERVER");
                    bool ntpValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out ntpValue)) SiteConfig.NTP_SERVER = ntpValue;
                    rootElement = element.Element("NTP_SERVER_ADDRESS");
                    // XElement.Value never yields null, so this check always passes; an empty
                    // element stores an empty address.
                    if (rootElement != null && rootElement.Value != null) SiteConfig.NTP_SERVER_ADDRESS = rootElement.Value;
                    // The update interval is read whatever the flag or address hold. The three NTP
                    // settings do not depend on one another in this method.
                    rootElement = element.Element("NTP_CLIENT_UPDATE_INTERVAL_MS");
                    int nciValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out nciValue)) SiteConfig.NTP_CLIENT_UPDATE_INTERVAL_MS = nciValue;
                    rootElement = element.Element("RDAC_LISTEN_PORT");
                    int rdpValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out rdpValue)) SiteConfig.RDAC_LISTEN_PORT = rdpValue;
                    // CIRC_INTERVAL_MS is parsed as long, while CIRC_LIMIT further down is parsed
                    // as int.
                    rootElement = element.Element("CIRC_INTERVAL_MS");
                    long ciValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out ciValue)) SiteConfig.CIRC_INTERVAL_MS = ciValue;

                    rootElement = element.Element("BSI_SCHEDULE_MINUTES");
                    // The schedule is only replaced when at least one BSI_SCHEDULE_MINUTES element
                    // exists; without one, the default from the new NtiConfig stays in place.
                    if (rootElement != null)
                    {
                        // Both the presence check above and this gather look only at direct
                        // children of Nti, so every row counted into the array's first dimension
                        // is one the check could have found.
                        XElement[] myOuterElements = element.Elements("BSI_SCHEDULE_MINUTES").ToArray();
                        // The schedule always has two columns per row, so each
                        // BSI_SCHEDULE_MINUTES element may hold at most two item children. For
                        // example, three rows in the file give a 3-by-2 array, and a row with one
                        // item leaves its second column at 0.
                        SiteConfig.BSI_SCHEDULE_MINUTES = new int[myOuterElements.Length, 2];
                        // i1 follows document order, so the first BSI_SCHEDULE_MINUTES element
                        // becomes row 0.
                        for (int i1 = 0; i1 < myOuterElements.Length; i1++)
                        {
                            // Only children named item count. A child with any other name is
                            // skipped, and its column stays 0.
                            XElement[] innerElements = myOuterElements[i1].Elements("item").ToArray();
                            for (int i2 = 0; i2 < innerElements.Length; i2++)
                            {
                                int slotValue;
                                // A value that does not parse becomes 0, because TryParse writes
                                // zero on failure and the result is not checked.
                                int.TryParse(innerElements[i2].Value, out slotValue);
                                SiteConfig.BSI_SCHEDULE_MINUTES[i1, i2] = slotValue;
                            }
                        }
                    }
                    // Descendants matches at any depth under Nti, not only direct children. This
                    // list is always replaced, even when absent: no matching elements give an
                    // empty array, not the constructor default. Entries that do not parse become 0
                    // and keep their position.
                    SiteConfig.RF_NEIGHBOR_SITES = (from x in element.Descendants("RF_NEIGHBOR_SITES") select (int.TryParse(x.Value, out int i) ? i : 0)).ToArray();
                    // The single-value pattern resumes here: first matching child, TryParse, and
                    // assignment only on success.
                    rootElement = element.Element("NO_REG_RESPONSES");
                    int nrrValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out nrrValue)) SiteConfig.NO_REG_RESPONSES = nrrValue;
                    // The two NO_ALLOWED counts are read separately from NO_REG_RESPONSES. Each
                    // accepts any int, negative numbers included.
                    rootElement = element.Element("NO_ALLOWED_DATA_SES");
                    int nadsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out nadsValue)) SiteConfig.NO_ALLOWED_DATA_SES = nadsValue;
                    rootElement = element.Element("NO_ALLOWED_VOICE_SES");
                    int navsValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out navsValue)) SiteConfig.NO_ALLOWED_VOICE_SES = navsValue;
                    // The two call timers use long.TryParse, so each accepts values up to
                    // 9223372036854775807.
                    rootElement = element.Element("PRIVATE_CALL_TIMER_MS");
                    long pctmValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out pctmValue)) SiteConfig.PRIVATE_CALL_TIMER_MS = pctmValue;
                    rootElement = element.Element("EMERGENCY_CALL_TIMER_MS");
                    long ectmValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out ectmValue)) SiteConfig.EMERGENCY_CALL_TIMER_MS = ectmValue;
                    // CIRC_LIMIT goes through int.TryParse, so a value that fits only in a long
                    // fails here and keeps the default.
                    rootElement = element.Element("CIRC_LIMIT");
                    int clValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out clValue)) SiteConfig.CIRC_LIMIT = clValue;
                    // The socket and serial token timeouts have separate elements and fields. A
                    // missing one falls back to its own default, never to the other's value.
                    rootElement = element.Element("SOCKET_CONNECTION_TOKEN_TIMEOUT_MS");
                    int ctuiValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out ctuiValue)) SiteConfig.SOCKET_CONNECTION_TOKEN_TIMEOUT_MS = ctuiValue;
                    rootElement = element.Element("SERIAL_CONNECTION_TOKEN_TIMEOUT_MS");
                    int ctusValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out ctusValue)) SiteConfig.SERIAL_CONNECTION_TOKEN_TIMEOUT_MS = ctusValue;
                    // FAILSOFT_ELIGIBLE is read independently of the beacon settings below. A
                    // false flag does not stop those from loading.
                    rootElement = element.Element("FAILSOFT_ELIGIBLE");
                    bool eligValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out eligValue)) SiteConfig.FAILSOFT_ELIGIBLE = eligValue;
                    rootElement = element.Element("FAILSOFT_BEACON_DURATION_MS");
                    int beacoDurValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out beacoDurValue)) SiteConfig.FAILSOFT_BEACON_DURATION_MS = beacoDurValue;
                    // The beacon duration and interval are stored as given. No conversion is made
                    // between the milliseconds and seconds their element names carry.
                    rootElement = element.Element("FAILSOFT_BEACON_INTERVAL_SEC");
                    int beacoIntVaule;
                    if (rootElement != null && int.TryParse(rootElement.Value, out beacoIntVaule)) SiteConfig.FAILSOFT_BEACON_INTERVAL_SEC = beacoIntVaule;
                    rootElement = element.Element("REMOTE_REPEATER_PROG_UDP_LISTEN_PORT");
                    int beacoDURValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out beacoDURValue)) SiteConfig.REMOTE_REPEATER_PROG_UDP_LISTEN_PORT = beacoDURValue;
                    rootElement = element.Element("CSBK_REGISTRATION_DA682_THROTTLE_MS");
                    int regValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out regValue)) SiteConfig.CSBK_REGISTRATION_DA682_THROTTLE_MS = regValue;
                    rootElement = element.Element("CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK");
                    int regMarkValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out regMarkValue)) SiteConfig.CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK = regMarkValue;
                    rootElement = element.Element("TRUSTED_CONNECTION_PORT");
                    int portValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out portValue)) SiteConfig.TRUSTED_CONNECTION_PORT = portValue;
                    // PRIVATE_PHONE_CALL_TOT_MS is parsed as long, like the other call timers
                    // above.
                    rootElement = element.Element("PRIVATE_PHONE_CALL_TOT_MS");
                    long timeValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out timeValue)) SiteConfig.PRIVATE_PHONE_CALL_TOT_MS = timeValue;
                    rootElement = element.Element("TMS_MAILBOX_TIMEOUT_MS");
                    int mailValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out mailValue)) SiteConfig.TMS_MAILBOX_TIMEOUT_MS = mailValue;
                    // Parsed as long. Text with a unit suffix, such as 500ms, fails and keeps the
                    // default.
                    rootElement = element.Element("CC_INTERFERENCE_DEBOUNCE_MS");
                    long debValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out debValue)) SiteConfig.CC_INTERFERENCE_DEBOUNCE_MS = debValue;
                    // Like the other flags, this one keeps its default unless the element holds
                    // true or false in some casing.
                    rootElement = element.Element("IGNORE_REPEATER_ALARMS");
                    bool alamValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out alamValue)) SiteConfig.IGNORE_REPEATER_ALARMS = alamValue;
                    rootElement = element.Element("MAX_TRAFFIC_SLOTS_PER_NETWORK");
                    int trafficValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out trafficValue)) SiteConfig.MAX_TRAFFIC_SLOTS_PER_NETWORK = trafficValue;
                    rootElement = element.Element("PN_ALL_REGISTRATIONS");
                    bool pnValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out pnValue)) SiteConfig.PN_ALL_REGISTRATIONS = pnValue;
                    rootElement = element.Element("DIAG_DIAGNOSTIC_LOG_LEVEL");
                    SytaDor.Util.ComEnum.DiagnosticLogLevel diaglogenum;
                    // Unlike the queue settings above, this enum is parsed case-sensitively, so
                    // the casing must match what ToString writes on save.
                    if (rootElement != null && System.Enum.TryParse(rootElement.Value, out diaglogenum)) SiteConfig.DIAG_DIAGNOSTIC_LOG_LEVEL = diaglogenum;
                    // From here, the diagnostic settings are plain ints. Each warning and error
                    // threshold is read on its own, so nothing here requires a warning value to
                    // sit below its error value.
                    rootElement = element.Element("DIAG_MAX_DOF_FILES");
                    int diaglogmaxfilesValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diaglogmaxfilesValue)) SiteConfig.DIAG_MAX_DOF_FILES = diaglogmaxfilesValue;
                    rootElement = element.Element("DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS");
                    int diagdeadlocktestvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagdeadlocktestvalue)) SiteConfig.DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS = diagdeadlocktestvalue;
                    rootElement = element.Element("DIAG_MEMORY_TEST_INTERVAL_SECONDS");
                    int diagmemtestvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagmemtestvalue)) SiteConfig.DIAG_MEMORY_TEST_INTERVAL_SECONDS = diagmemtestvalue;
                    // Percent thresholds are taken as any int. They are not clamped to 0 to 100 in
                    // this method.
                    rootElement = element.Element("DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD");
                    int diagmemwarnvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagmemwarnvalue)) SiteConfig.DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD = diagmemwarnvalue;
                    rootElement = element.Element("DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD");
                    int diagmemtesterrorvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagmemtesterrorvalue)) SiteConfig.DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD = diagmemtesterrorvalue;
                    rootElement = element.Element("DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS");
                    int diagcpuValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagcpuValue)) SiteConfig.DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS = diagcpuValue;
                    rootElement = element.Element("DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT");
                    int diagcpuMaxcount;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagcpuMaxcount)) SiteConfig.DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT = diagcpuMaxcount;
                    rootElement = element.Element("DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD");
                    int diagcpuwarning;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagcpuwarning)) SiteConfig.DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD = diagcpuwarning;
                    rootElement = element.Element("DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD");
                    int diagcpuerror;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagcpuerror)) SiteConfig.DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD = diagcpuerror;
                    // The hard-disk and file-descriptor checks follow the same interval, warning
                    // and error layout as the memory and CPU checks, and each field is read
                    // separately.
                    rootElement = element.Element("DIAG_HD_TEST_INTERVAL_SECONDS");
                    int diaghdtestintervalvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diaghdtestintervalvalue)) SiteConfig.DIAG_HD_TEST_INTERVAL_SECONDS = diaghdtestintervalvalue;
                    rootElement = element.Element("DIAG_HD_PERCENT_USED_WARNING_THRESHOLD");
                    int diaghdpercentwarningvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diaghdpercentwarningvalue)) SiteConfig.DIAG_HD_PERCENT_USED_WARNING_THRESHOLD = diaghdpercentwarningvalue;
                    rootElement = element.Element("DIAG_HD_PERCENT_USED_ERROR_THRESHOLD");
                    int diaghdpercenterrorvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diaghdpercenterrorvalue)) SiteConfig.DIAG_HD_PERCENT_USED_ERROR_THRESHOLD = diaghdpercenterrorvalue;
                    rootElement = element.Element("DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS");
                    int diagfiledescriptorstestintervalvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagfiledescriptorstestintervalvalue)) SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS = diagfiledescriptorstestintervalvalue;
                    rootElement = element.Element("DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD");
                    int diagfiledescriptorstestpercentwarningvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagfiledescriptorstestpercentwarningvalue)) SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD = diagfiledescriptorstestpercentwarningvalue;
                    rootElement = element.Element("DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD");
                    int diagfiledescriptorstestpercenterrorvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out diagfiledescriptorstestpercenterrorvalue)) SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD = diagfiledescriptorstestpercenterrorvalue;
                    // The FGPS report size, spacing and channel count are separate ints. Nothing
                    // here checks them against one another.
                    rootElement = element.Element("FGPS_REPORT_SIZE");
                    int fgpsrepportsizevalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsrepportsizevalue)) SiteConfig.FGPS_REPORT_SIZE = fgpsrepportsizevalue;
                    rootElement = element.Element("FGPS_REPORT_SPACING");
                    int fgpsrepportspacingvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsrepportspacingvalue)) SiteConfig.FGPS_REPORT_SPACING = fgpsrepportspacingvalue;
                    rootElement = element.Element("FGPS_REPORT_CHANNELS");
                    int fgpsrepportchannelvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsrepportchannelvalue)) SiteConfig.FGPS_REPORT_CHANNELS = fgpsrepportchannelvalue;
                    // Parsed as one int with int.TryParse, so comma-separated text such as 1,2
                    // fails the parse and leaves the default.
                    rootElement = element.Element("FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST");
                    int fgpsrepportrepeatertimeslotvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsrepportrepeatertimeslotvalue)) SiteConfig.FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST = fgpsrepportrepeatertimeslotvalue;
                    // The four FGPS flags that start here each fall back to their default
                    // independently when missing or unparseable.
                    rootElement = element.Element("FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL");
                    bool fgpsoverflowvalue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out fgpsoverflowvalue)) SiteConfig.FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL = fgpsoverflowvalue;
                    rootElement = element.Element("FGPS_DAILY_REALLOCATION");
                    bool fgpsdailyvalue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out fgpsdailyvalue)) SiteConfig.FGPS_DAILY_REALLOCATION = fgpsdailyvalue;
                    rootElement = element.Element("FGPS_MISSED_REPORT_HANDLING");
                    bool fgpsmissedvalue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out fgpsmissedvalue)) SiteConfig.FGPS_MISSED_REPORT_HANDLING = fgpsmissedvalue;
                    rootElement = element.Element("FGPS_HISTORICAL_DATA_LOGGING");
                    bool fgpshistoricalvalue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out fgpshistoricalvalue)) SiteConfig.FGPS_HISTORICAL_DATA_LOGGING = fgpshistoricalvalue;
                    // The daily reallocation hour and minute are stored as parsed. Values outside
                    // 0 to 23 and 0 to 59 are not rejected here.
                    rootElement = element.Element("FGPS_DAILY_REALLOCATION_HOUR");
                    int fgpshourvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpshourvalue)) SiteConfig.FGPS_DAILY_REALLOCATION_HOUR = fgpshourvalue;
                    rootElement = element.Element("FGPS_DAILY_REALLOCATION_MINUTE");
                    int fgpsminuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsminuteValue)) SiteConfig.FGPS_DAILY_REALLOCATION_MINUTE = fgpsminuteValue;
                    // The five missed-report thresholds are separate ints. Nothing here checks
                    // that they rise or fall in step with one another.
                    rootElement = element.Element("FGPS_30_SEC_MISSED_REPORT_THRESHOLD");
                    int fgpsmissedthirtysecondValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsmissedthirtysecondValue)) SiteConfig.FGPS_30_SEC_MISSED_REPORT_THRESHOLD = fgpsmissedthirtysecondValue;
                    rootElement = element.Element("FGPS_1_MIN_MISSED_REPORT_THRESHOLD");
                    int fgpsmissedonemimuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsmissedonemimuteValue)) SiteConfig.FGPS_1_MIN_MISSED_REPORT_THRESHOLD = fgpsmissedonemimuteValue;
                    rootElement = element.Element("FGPS_2_MIN_MISSED_REPORT_THRESHOLD");
                    int fgpsmissedtwominuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsmissedtwominuteValue)) SiteConfig.FGPS_2_MIN_MISSED_REPORT_THRESHOLD = fgpsmissedtwominuteValue;
                    rootElement = element.Element("FGPS_4_MIN_MISSED_REPORT_THRESHOLD");
                    int fgpsmisseporminuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsmisseporminuteValue)) SiteConfig.FGPS_4_MIN_MISSED_REPORT_THRESHOLD = fgpsmisseporminuteValue;
                    rootElement = element.Element("FGPS_8_MIN_MISSED_REPORT_THRESHOLD");
                    int fgpsmisseigthminuteValue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out fgpsmisseigthminuteValue)) SiteConfig.FGPS_8_MIN_MISSED_REPORT_THRESHOLD = fgpsmisseigthminuteValue;
                    // SaveToXml writes these two flags first in the Nti block, while they are read
                    // near the end here. Since every lookup is by name, the order of children in
                    // the file has no effect.
                    rootElement = element.Element("ENABLE_PRIORITY_MONITOR");
                    bool enablepriorityValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out enablepriorityValue)) SiteConfig.ENABLE_PRIORITY_MONITOR = enablepriorityValue;
                    rootElement = element.Element("SITE_ALL_CALL_IS_PRIORITY_MONITOR");
                    bool isallcallValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out isallcallValue)) SiteConfig.SITE_ALL_CALL_IS_PRIORITY_MONITOR = isallcallValue;
                    // Both attach-time settings that start here use long.TryParse, so values above
                    // the int range load.
                    rootElement = element.Element("ATT_BOOT_MAX_TIME_MS");
                    long attbootValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out attbootValue)) SiteConfig.ATT_BOOT_MAX_TIME_MS = attbootValue;
                    rootElement = element.Element("ATT_COLLISION_DEBOUNCE_TIME_MS");
                    long attcolValue;
                    if (rootElement != null && long.TryParse(rootElement.Value, out attcolValue)) SiteConfig.ATT_COLLISION_DEBOUNCE_TIME_MS = attcolValue;
                    // The jitter flag is read independently of the counts below. A false flag does
                    // not stop them from loading.
                    rootElement = element.Element("JITTER_IS_DETECTION_ENABLED");
                    bool jitterValue;
                    if (rootElement != null && bool.TryParse(rootElement.Value, out jitterValue)) SiteConfig.JITTER_IS_DETECTION_ENABLED = jitterValue;
                    rootElement = element.Element("JITTER_MAX_PACKET_COUNT");
                    int jittermaxpacketvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out jittermaxpacketvalue)) SiteConfig.JITTER_MAX_PACKET_COUNT = jittermaxpacketvalue;
                    // The minimum and maximum packet counts are read separately. Nothing here
                    // checks that the minimum does not exceed the maximum.
                    rootElement = element.Element("JITTER_MIN_PACKET_COUNT");
                    int jitterminpacketvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out jitterminpacketvalue)) SiteConfig.JITTER_MIN_PACKET_COUNT = jitterminpacketvalue;
                    rootElement = element.Element("JITTER_THRESHOLD");
                    int jitterthresholdvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out jitterthresholdvalue)) SiteConfig.JITTER_THRESHOLD = jitterthresholdvalue;
                    rootElement = element.Element("JITTER_PACKET_INTERVAL_MS");
                    int jitterpacketintervalvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out jitterpacketintervalvalue)) SiteConfig.JITTER_PACKET_INTERVAL_MS = jitterpacketintervalvalue;
                    rootElement = element.Element("JITTER_RESET_PACKET_COUNT");
                    int jitterresetpacketvalue;
                    if (rootElement != null && int.TryParse(rootElement.Value, out jitterresetpacketvalue)) SiteConfig.JITTER_RESET_PACKET_COUNT = jitterresetpacketvalue;
                }
            }
            // Reaching this line means only that no exception was thrown. No count of found or
            // parsed settings is kept, so a file in which every value is malformed still yields
            // true.
            return true;
        }

        /// <summary>
        /// Writes SiteConfig into an existing globalConfig root, replacing the Nti block and both
        /// ids. When the root is missing nothing is written, yet true is still returned. SiteConfig
        /// must be non-null, and so must its arrays and string fields.
        /// </summary>
        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            // Element names here must match the names read in LoadFromXml exactly, or a value
            // written here is silently dropped on the next load and falls back to its default.
            XElement xElement = new XElement("Nti",
                new XElement("ENABLE_PRIORITY_MONITOR", SiteConfig.ENABLE_PRIORITY_MONITOR.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("SITE_ALL_CALL_IS_PRIORITY_MONITOR", SiteConfig.SITE_ALL_CALL_IS_PRIORITY_MONITOR.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("GROUP_CALL_HANG_TIME_MS", SiteConfig.GROUP_CALL_HANG_TIME_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("ARB_Q_TIME_MS", SiteConfig.ARB_Q_TIME_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("P2P_LISTEN_PORT", SiteConfig.P2P_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("P2P_LISTENERS", SiteConfig.P2P_LISTENERS.ToString(CultureInfo.InvariantCulture)),
                from x in SiteConfig.ControlChListDisplay select new XElement("ControlChListDisplay", x),
                new XElement("DoTimedRollOver", SiteConfig.DoTimedRollOver.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("RoHour", SiteConfig.RoHour.ToString(CultureInfo.InvariantCulture)),
                new XElement("RoMinute", SiteConfig.RoMinute.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_NETWORK_BYTE", SiteConfig.OTA_NETWORK_BYTE.ToString(CultureInfo.InvariantCulture)),
                new XElement("CALL_ALERT_RETRY_MS", SiteConfig.CALL_ALERT_RETRY_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("CALL_ALERT_RETRY", SiteConfig.CALL_ALERT_RETRY.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_TH_ZERO", SiteConfig.ATT_TH_ZERO.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_TH_ONE", SiteConfig.ATT_TH_ONE.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_TH_TWO", SiteConfig.ATT_TH_TWO.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_SAMPLE_MS", SiteConfig.ATT_SAMPLE_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_SAMPLES", SiteConfig.ATT_SAMPLES.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_MTU_BYTES", SiteConfig.OTA_MTU_BYTES.ToString(CultureInfo.InvariantCulture)),
                new XElement("FRAGMENT_SIZE", SiteConfig.FRAGMENT_SIZE.ToString(CultureInfo.InvariantCulture)),
                new XElement("CONTROLLER_DMRII_ID", SiteConfig.CONTROLLER_DMRII_ID.ToString(CultureInfo.InvariantCulture)),
                new XElement("CALL_END_HANG_TIME_MS", SiteConfig.CALL_END_HANG_TIME_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("MAX_NEIGHBOR_SITES", SiteConfig.MAX_NEIGHBOR_SITES.ToString(CultureInfo.InvariantCulture)),
                new XElement("MAX_SITES", SiteConfig.MAX_SITES.ToString(CultureInfo.InvariantCulture)),
                new XElement("DataScheduler_Startup_Delay", SiteConfig.DataScheduler_Startup_Delay.ToString(CultureInfo.InvariantCulture)),
                new XElement("MULTISITE_UDP_STARTING_PORT", SiteConfig.MULTISITE_UDP_STARTING_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("MULTISITE_UDP_SOCKET_COUNT", SiteConfig.MULTISITE_UDP_SOCKET_COUNT.ToString(CultureInfo.InvariantCulture)),
                new XElement("MULTISITE_PING_INTERVAL", SiteConfig.MULTISITE_PING_INTERVAL.ToString(CultureInfo.InvariantCulture)),
                new XElement("PRIVATE_CALL_TRY", SiteConfig.PRIVATE_CALL_TRY.ToString(CultureInfo.InvariantCulture)),
                new XElement("PRIVATE_CALL_RETRY_INTERVAL_MS", SiteConfig.PRIVATE_CALL_RETRY_INTERVAL_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("MAX_RESOURCE_AGE_SEC", SiteConfig.MAX_RESOURCE_AGE_SEC.ToString(CultureInfo.InvariantCulture)),
                new XElement("RESOURCE_AGE_SAMPLE_MS", SiteConfig.RESOURCE_AGE_SAMPLE_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("SESSION_WATCHDOG_INTERVAL_MS", SiteConfig.SESSION_WATCHDOG_INTERVAL_MS.ToString(CultureInfo.InvariantCulture)),
                CreateFqwtElements(SiteConfig),
                new XElement("NTI_NEIGHBOR_SESSION_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_NEIGHBOR_SESSION_Q).ToString()),
                new XElement("NTI_RADIO_EN_DIS_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_RADIO_EN_DIS_Q).ToString()),
                new XElement("NTI_CALL_ALERT_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_CALL_ALERT_Q).ToString()),
                new XElement("NTI_GROUP_FILE_TRANSFER_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_GROUP_FILE_TRANSFER_Q).ToString()),
                new XElement("NTI_PRIVATE_CALL_QUERY_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_PRIVATE_CALL_QUERY_Q).ToString()),
                new XElement("NTI_REG_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_REG_Q).ToString()),
                new XElement("NTI_SU_TEXT_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_SU_TEXT_Q).ToString()),
                new XElement("NTI_LRRP_Q", ((NtiConfig.NtiFq)SiteConfig.NTI_LRRP_Q).ToString()),
                new XElement("OTA_LRRP_PORT", SiteConfig.OTA_LRRP_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_LRRP_CSBK_TRIES", SiteConfig.OTA_LRRP_CSBK_TRIES.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_TEXT_PORT", SiteConfig.OTA_TEXT_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_TELEMETRY_PORT", SiteConfig.OTA_TELEMETRY_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("OTA_RAW_PORT", SiteConfig.OTA_RAW_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_LRRP_LISTEN_PORT", SiteConfig.TP_LRRP_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_PN_LISTEN_PORT", SiteConfig.TP_PN_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_TEXT_LISTEN_PORT", SiteConfig.TP_TEXT_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_TELEMETRY_LISTEN_PORT", SiteConfig.TP_TELEMETRY_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_RAW_LISTEN_PORT", SiteConfig.TP_RAW_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("PN_SUBSCRIPTION_LIMIT_PER_SOCKET", SiteConfig.PN_SUBSCRIPTION_LIMIT_PER_SOCKET.ToString(CultureInfo.InvariantCulture)),
                new XElement("PN_SOCKET_LIMIT", SiteConfig.PN_SOCKET_LIMIT.ToString(CultureInfo.InvariantCulture)),
                new XElement("PN_SEND_DELAY_MS", SiteConfig.PN_SEND_DELAY_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("TMS_MSG_LIMIT_PER_SU", SiteConfig.TMS_MSG_LIMIT_PER_SU.ToString(CultureInfo.InvariantCulture)),
                new XElement("TMS_MAILBOX_TIMEOUT_MS", SiteConfig.TMS_MAILBOX_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_TMS_ENABLE_FIXED_RESPONSE_ADDR", SiteConfig.TP_TMS_ENABLE_FIXED_RESPONSE_ADDR.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("TP_TMS_FIXED_RESPONSE_ADDR", SiteConfig.TP_TMS_FIXED_RESPONSE_ADDR.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_TMS_FIXED_RESPONSE_PORT", SiteConfig.TP_TMS_FIXED_RESPONSE_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("TMS_DELAY_BEFORE_SEND_MS", SiteConfig.TMS_DELAY_BEFORE_SEND_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR", SiteConfig.TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("TP_LRRP_FIXED_RESPONSE_ADDR", SiteConfig.TP_LRRP_FIXED_RESPONSE_ADDR.ToString(CultureInfo.InvariantCulture)),
                new XElement("TP_LRRP_FIXED_RESPONSE_PORT", SiteConfig.TP_LRRP_FIXED_RESPONSE_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("LRRP_DELAY_BEFORE_SEND_MS", SiteConfig.LRRP_DELAY_BEFORE_SEND_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("MAX_BUSY_Q_SIZE", SiteConfig.MAX_BUSY_Q_SIZE.ToString(CultureInfo.InvariantCulture)),
                new XElement("REBOOT_DELAY_MS", SiteConfig.REBOOT_DELAY_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("REPEATERS_ON", SiteConfig.REPEATERS_ON.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("NET_FAC_READ_TIMEOUT_MS", SiteConfig.NET_FAC_READ_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("NET_MSG_TIMEOUT", SiteConfig.NET_MSG_TIMEOUT.ToString(CultureInfo.InvariantCulture)),
                new XElement("NTP_SERVER", SiteConfig.NTP_SERVER.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("NTP_SERVER_ADDRESS", SiteConfig.NTP_SERVER_ADDRESS.ToString(CultureInfo.InvariantCulture)),
                new XElement("NTP_CLIENT_UPDATE_INTERVAL_MS", SiteConfig.NTP_CLIENT_UPDATE_INTERVAL_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("RDAC_LISTEN_PORT", SiteConfig.RDAC_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("CIRC_INTERVAL_MS", SiteConfig.CIRC_INTERVAL_MS.ToString(CultureInfo.InvariantCulture)),
                CreateBsiElements(SiteConfig),
                from x in SiteConfig.RF_NEIGHBOR_SITES select new XElement("RF_NEIGHBOR_SITES", x),
                new XElement("NO_REG_RESPONSES", SiteConfig.NO_REG_RESPONSES.ToString(CultureInfo.InvariantCulture)),
                new XElement("NO_ALLOWED_DATA_SES", SiteConfig.NO_ALLOWED_DATA_SES.ToString(CultureInfo.InvariantCulture)),
                new XElement("NO_ALLOWED_VOICE_SES", SiteConfig.NO_ALLOWED_VOICE_SES.ToString(CultureInfo.InvariantCulture)),
                new XElement("PRIVATE_CALL_TIMER_MS", SiteConfig.PRIVATE_CALL_TIMER_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("EMERGENCY_CALL_TIMER_MS", SiteConfig.EMERGENCY_CALL_TIMER_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("CIRC_LIMIT", SiteConfig.CIRC_LIMIT.ToString(CultureInfo.InvariantCulture)),
                new XElement("SOCKET_CONNECTION_TOKEN_TIMEOUT_MS", SiteConfig.SOCKET_CONNECTION_TOKEN_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("SERIAL_CONNECTION_TOKEN_TIMEOUT_MS", SiteConfig.SERIAL_CONNECTION_TOKEN_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("FAILSOFT_ELIGIBLE", SiteConfig.FAILSOFT_ELIGIBLE.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("FAILSOFT_BEACON_DURATION_MS", SiteConfig.FAILSOFT_BEACON_DURATION_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("FAILSOFT_BEACON_INTERVAL_SEC", SiteConfig.FAILSOFT_BEACON_INTERVAL_SEC.ToString(CultureInfo.InvariantCulture)),
                new XElement("REMOTE_REPEATER_PROG_UDP_LISTEN_PORT", SiteConfig.REMOTE_REPEATER_PROG_UDP_LISTEN_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("CSBK_REGISTRATION_DA682_THROTTLE_MS", SiteConfig.CSBK_REGISTRATION_DA682_THROTTLE_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK", SiteConfig.CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK.ToString(CultureInfo.InvariantCulture)),
                new XElement("TRUSTED_CONNECTION_PORT", SiteConfig.TRUSTED_CONNECTION_PORT.ToString(CultureInfo.InvariantCulture)),
                new XElement("PRIVATE_PHONE_CALL_TOT_MS", SiteConfig.PRIVATE_PHONE_CALL_TOT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("TMS_MAILBOX_TIMEOUT_MS", SiteConfig.TMS_MAILBOX_TIMEOUT_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("CC_INTERFERENCE_DEBOUNCE_MS", SiteConfig.CC_INTERFERENCE_DEBOUNCE_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("IGNORE_REPEATER_ALARMS", SiteConfig.IGNORE_REPEATER_ALARMS.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("MAX_TRAFFIC_SLOTS_PER_NETWORK", SiteConfig.MAX_TRAFFIC_SLOTS_PER_NETWORK.ToString(CultureInfo.InvariantCulture)),
                new XElement("PN_ALL_REGISTRATIONS", SiteConfig.PN_ALL_REGISTRATIONS.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("DIAG_DIAGNOSTIC_LOG_LEVEL", SiteConfig.DIAG_DIAGNOSTIC_LOG_LEVEL.ToString()),
                new XElement("DIAG_MAX_DOF_FILES", SiteConfig.DIAG_MAX_DOF_FILES.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS", SiteConfig.DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_MEMORY_TEST_INTERVAL_SECONDS", SiteConfig.DIAG_MEMORY_TEST_INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD", SiteConfig.DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD", SiteConfig.DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS", SiteConfig.DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT", SiteConfig.DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD", SiteConfig.DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD", SiteConfig.DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_HD_TEST_INTERVAL_SECONDS", SiteConfig.DIAG_HD_TEST_INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_HD_PERCENT_USED_WARNING_THRESHOLD", SiteConfig.DIAG_HD_PERCENT_USED_WARNING_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_HD_PERCENT_USED_ERROR_THRESHOLD", SiteConfig.DIAG_HD_PERCENT_USED_ERROR_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS", SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD", SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD", SiteConfig.DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_REPORT_SIZE", SiteConfig.FGPS_REPORT_SIZE.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_REPORT_SPACING", SiteConfig.FGPS_REPORT_SPACING.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_REPORT_CHANNELS", SiteConfig.FGPS_REPORT_CHANNELS.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST", SiteConfig.FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL", SiteConfig.FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("FGPS_DAILY_REALLOCATION", SiteConfig.FGPS_DAILY_REALLOCATION.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("FGPS_MISSED_REPORT_HANDLING", SiteConfig.FGPS_MISSED_REPORT_HANDLING.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("FGPS_HISTORICAL_DATA_LOGGING", SiteConfig.FGPS_HISTORICAL_DATA_LOGGING.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("FGPS_DAILY_REALLOCATION_HOUR", SiteConfig.FGPS_DAILY_REALLOCATION_HOUR.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_DAILY_REALLOCATION_MINUTE", SiteConfig.FGPS_DAILY_REALLOCATION_MINUTE.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_30_SEC_MISSED_REPORT_THRESHOLD", SiteConfig.FGPS_30_SEC_MISSED_REPORT_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_1_MIN_MISSED_REPORT_THRESHOLD", SiteConfig.FGPS_1_MIN_MISSED_REPORT_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_2_MIN_MISSED_REPORT_THRESHOLD", SiteConfig.FGPS_2_MIN_MISSED_REPORT_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_4_MIN_MISSED_REPORT_THRESHOLD", SiteConfig.FGPS_4_MIN_MISSED_REPORT_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("FGPS_8_MIN_MISSED_REPORT_THRESHOLD", SiteConfig.FGPS_8_MIN_MISSED_REPORT_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_BOOT_MAX_TIME_MS", SiteConfig.ATT_BOOT_MAX_TIME_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("ATT_COLLISION_DEBOUNCE_TIME_MS", SiteConfig.ATT_COLLISION_DEBOUNCE_TIME_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("JITTER_IS_DETECTION_ENABLED", SiteConfig.JITTER_IS_DETECTION_ENABLED.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                new XElement("JITTER_MAX_PACKET_COUNT", SiteConfig.JITTER_MAX_PACKET_COUNT.ToString(CultureInfo.InvariantCulture)),
                new XElement("JITTER_MIN_PACKET_COUNT", SiteConfig.JITTER_MIN_PACKET_COUNT.ToString(CultureInfo.InvariantCulture)),
                new XElement("JITTER_THRESHOLD", SiteConfig.JITTER_THRESHOLD.ToString(CultureInfo.InvariantCulture)),
                new XElement("JITTER_PACKET_INTERVAL_MS", SiteConfig.JITTER_PACKET_INTERVAL_MS.ToString(CultureInfo.InvariantCulture)),
                new XElement("JITTER_RESET_PACKET_COUNT", SiteConfig.JITTER_RESET_PACKET_COUNT.ToString(CultureInfo.InvariantCulture)));
            // The Nti block is built before the root check so that any null field fails before the
            // document is touched.
            XElement root = xDoc.Element("globalConfig");
            // The document changes only inside this branch. When the first globalConfig child of
            // the document is missing, the Nti block built above is simply discarded.
            if (root != null)
            {
                // Existing elements are removed first so that repeated saves do not pile up
                // duplicates. Element() returns only the first match, so one save removes one copy
                // of each.
                XElement tempElement = root.Element("LOCAL_SITE_ID");
                // Remove detaches the element from the root; the reference is not used afterwards.
                if (tempElement != null) tempElement.Remove();
                tempElement = root.Element("LOCAL_NET_ID");
                if (tempElement != null) tempElement.Remove();
                // The three removals are independent name lookups on the same root, so their order
                // does not matter.
                tempElement = root.Element("Nti");
                if (tempElement != null) tempElement.Remove();
                // The ids are appended after Nti, so their position in the file changes after the
                // first save; the loader reads by name, so order does not matter to it.
                root.Add(xElement);
                // Both ids are formatted with the invariant culture, the plain digits that
                // int.TryParse in LoadFromXml reads back for ordinary values such as 12.
                root.Add(new XElement("LOCAL_SITE_ID", SiteConfig.LOCAL_SITE_ID.ToString(CultureInfo.InvariantCulture)),
                    new XElement("LOCAL_NET_ID", SiteConfig.LOCAL_NET_ID.ToString(CultureInfo.InvariantCulture)));
            }
            // An exception raised while the Nti block was built, for example from a null string
            // field, is not caught here. Callers see it rather than a false.
            return true;
        }

        /// <summary>
        /// Looping over the 3D FQWT table to create the Fqwt XML elements for saving to the XML file
        /// </summary>
        private IEnumerable<XElement> CreateFqwtElements(NtiConfig SiteConfig)
        {
            // A list is built so the elements are created once, when the enclosing XElement is
            // constructed.
            List<XElement> r = new List<XElement>();
            // The parameter shadows the property of the same name, so every SiteConfig in this
            // method is the argument. Each loop bound comes from the array itself: an N-by-5-by-2
            // table writes N FQWT elements with 5 item2D and 2 item3D each, and a 0-length first
            // dimension writes none.
            for (int i = 0; i < SiteConfig.FQWT.GetLength(0); i++)
            {
                XElement o2 = new XElement("FQWT");
                // The FQWT element goes into the list before it has children. Children added to
                // the same object later still appear in the output.
                r.Add(o2);
                for (int j = 0; j < SiteConfig.FQWT.GetLength(1); j++)
                {
                    XElement o3 = new XElement("item2D");
                    o2.Add(o3);
                    // FQWT[0, 2, 1] becomes the second item3D of the third item2D of the first
                    // FQWT, the same position LoadFromXml reads it back from.
                    for (int k = 0; k < SiteConfig.FQWT.GetLength(2); k++)
                    {
                        // The invariant culture keeps a point as the decimal separator whatever
                        // the machine's locale.
                        string s = SiteConfig.FQWT[i, j, k].ToString(CultureInfo.InvariantCulture);
                        XElement i1 = new XElement("item3D", s);
                        o3.Add(i1);
                    }
                }
            }
            // The list is passed as content to the Nti element. XElement adds each item of an
            // enumerable as a child, in list order.
            return r;
        }

        /// <summary>
        /// Writes one BSI_SCHEDULE_MINUTES element per row with an item for each column, the shape
        /// LoadFromXml reads back. A 3-by-2 schedule gives 3 elements of 2 items each.
        /// </summary>
        private IEnumerable<XElement> CreateBsiElements(NtiConfig siteConfig)
        {
            List<XElement> r = new List<XElement>();
            // A 0-row schedule writes no BSI_SCHEDULE_MINUTES element. On the next load the
            // presence check then keeps the default schedule rather than an empty one.
            for (int j = 0; j < siteConfig.BSI_SCHEDULE_MINUTES.GetLength(0); j++)
            {
                XElement e1 = new XElement("BSI_SCHEDULE_MINUTES");
                r.Add(e1);
                // The column count comes from the array's second dimension. Reading the schedule
                // back needs exactly 2 columns here, because LoadFromXml sizes each row to 2.
                for (int k = 0; k < siteConfig.BSI_SCHEDULE_MINUTES.GetLength(1); k++)
                {
                    // Formatted with the invariant culture, so the minute text is plain digits
                    // that int.TryParse in LoadFromXml accepts.
                    XElement e2 = new XElement("item", siteConfig.BSI_SCHEDULE_MINUTES[j, k].ToString(CultureInfo.InvariantCulture));
                    e1.Add(e2);
                }
            }
            // Returned as a list so the elements are built once and added in row order when the
            // Nti element is constructed.
            return r;
        }
    }
}
