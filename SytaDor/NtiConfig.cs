/*
 * Holds the controller's tunable settings as public fields with built-in defaults, and converts
 * them to and from a versioned binary record. Every constructor runs SetDefaults first, then
 * optionally fills the fields from another instance or a stream. Encode writes a fixed field order
 * stamped with EncodeVersion. Decode reads the stamped version first, then reads each later group
 * of fields only if that version reaches the group's threshold, so an older, shorter record leaves
 * the remaining fields at their defaults. Copy joins the two by encoding into memory and decoding
 * the result, and both directions swallow any exception, keeping whatever was already done.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using SytaDor.Util.ComEnum;

using Trident;
using SytaDor.Util;


namespace SytaDor
{
    /// <summary>
    /// Fields without an initializer start at the language default (0, false or null) until
    /// SetDefaults or Decode sets them. Some fields are not part of the encoded record, so they
    /// live only in memory.
    /// </summary>
    public class NtiConfig
    {
        /// <summary>
        /// Every Encode call writes this first, whatever the instance's Version holds. It is above
        /// every threshold in Decode, so a record produced here makes Decode read all field groups.
        /// </summary>
        public const ulong EncodeVersion = 0x0106FFFFFFFF;

        /// <summary>
        /// Packed version that the getters below split into major (bits 40 and up), minor (32–39),
        /// external (24–31), internal (16–23) and revision (0–15). Decode overwrites it with the
        /// stamped value, and Encode consults it only to choose what goes into the CC slot.
        /// </summary>
        public ulong Version = EncodeVersion;

        public const int CONTROL_PORT = 4444;
        #region NTI Grade of Service
        /// <summary>
        /// Numbered explicitly from 0 to 11 with no gaps; neither Encode nor Decode reads it.
        /// </summary>
        public enum NtiFq
        {
            NEW_CALL_REQ = 0,
            REP_CALL_REQ = 1,
            OLD_CALL_REQ = 2,
            BUSY_Q = 3,
            REGISTRATION = 4,
            DATA_POLL = 5,
            NEIGHBOR_INFO = 6,
            AUX = 7,
            TRANSPOND = 8,
            CC_ROLL = 9,
            IMPENDING_BSI = 10,
            NO_CC_MSG = 11
        }

        /// <summary>
        /// Values 0 and 1 match the length 2 of FQWT's last dimension.
        /// </summary>
        public const int FQWT_WEIGHT = 0;
        public const int FQWT_RATE = 1;

        #endregion NTI Grade of Service

        #region User Text Message Retention Parameters
        /// <summary>
        /// Decode uses the millisecond bounds to range-check TMS_MAILBOX_TIMEOUT_MS; each MS value
        /// is the matching MINS value times 60000, for example 10080 × 60000 = 604800000.
        /// </summary>
        public const int TEXT_MSG_RETENTION_MIN_MINS = 1; // 1 minute
        public const int TEXT_MSG_RETENTION_MIN_MS = 60000; // 60,000 ms
        public const int TEXT_MSG_RETENTION_MAX_MINS = 10080; // 7 days in mins
        public const int TEXT_MSG_RETENTION_MAX_MS = 604800000; // 604,800,000; // 7 days in ms
        public const int TEXT_MSG_RETENTION_DEFAULT_MINS = 10080; // 7 days default max retention time
        public const int TEXT_MSG_RETENTION_DEFAULT_MS = 604800000; // 7 days default max retention time
        #endregion User Text Message Retention Parameters

        /// <summary>
        /// Held as a long but written with PutUint32 and read back with GetUint32;
        /// CALL_TIMER_DEFAULT_MS on the next line is not in the record.
        /// </summary>
        public long GROUP_CALL_HANG_TIME_MS = 3000;
        public long CALL_TIMER_DEFAULT_MS = 3000;

        /// <summary>
        /// In the record, ARB_Q_TIME_MS, P2P_LISTEN_PORT and P2P_LISTENERS follow the group hang
        /// time, written with PutUint32, PutUint16 and PutUint16.
        /// </summary>
        public long ARB_Q_TIME_MS = 180;
        public int P2P_LISTEN_PORT = 51000;
        public int P2P_LISTENERS = 15;
        /// <summary>
        /// CC_ID and CC_INDEX_ENCODE share one slot in the record: Encode writes CC_INDEX_ENCODE
        /// when Version is above 0x01010504005C and CC_ID otherwise, while Decode always reads that
        /// slot into CC_ID.
        /// </summary>
        public int CC_ID = 1;
        /// <summary>
        /// With the default Version this value fills the shared slot, so an instance filled by Copy
        /// from a default instance ends with CC_ID 0xFFFF (65535).
        /// </summary>
        public int CC_INDEX_ENCODE = 0xFFFF;
        public int CC_SLOT = 1;
        /// <summary>
        /// Has no initializer, so it is 0 unless decoded; it is written with PutUint16 right after
        /// CC_SLOT.
        /// </summary>
        public int USER_RECORD_VERSION;

        /// <summary>
        /// For the XRT application type, SetDefaults replaces these two initializers with site 255
        /// and net 1; a decoded record then overrides both again.
        /// </summary>
        public int LOCAL_SITE_ID = 1;
        public int LOCAL_NET_ID = 20;
        /// <summary>
        /// OTA_NETWORK_BYTE travels in a PutUint16 slot; OTA_GROUP_NETWORK_BYTE is kept only in
        /// memory.
        /// </summary>
        public int OTA_NETWORK_BYTE = 12;
        public int OTA_GROUP_NETWORK_BYTE = 0xe1;
        /// <summary>
        /// These two close the group that Decode reads unconditionally; every field after them in
        /// Decode is version-gated.
        /// </summary>
        public long CALL_ALERT_RETRY_MS = 2100;
        public long CALL_ALERT_RETRY = 2;

        /// <summary>
        /// The three ATT thresholds, ATT_SAMPLE_MS, ATT_SAMPLES, OTA_MTU_BYTES, FRAGMENT_SIZE and
        /// CONTROLLER_DMRII_ID form the group that Decode reads only for versions 0xc and above.
        /// </summary>
        public double ATT_TH_ZERO = 1.75;
        public double ATT_TH_ONE = 2.0;
        public double ATT_TH_TWO = 2.25;
        public int ATT_SAMPLE_MS = 1000;
        public int ATT_SAMPLES = 10;
        /// <summary>
        /// ATT_COLLISION_DEBOUNCE_TIME_MS and ATT_BOOT_MAX_TIME_MS are not in the record, so Copy
        /// does not carry them.
        /// </summary>
        public long ATT_COLLISION_DEBOUNCE_TIME_MS = 60000;
        public long ATT_BOOT_MAX_TIME_MS;

        public int OTA_MTU_BYTES = 547;
        public int FRAGMENT_SIZE = 547;

        /// <summary>
        /// Decode reads this with GetUint32 and casts the result to int.
        /// </summary>
        public int CONTROLLER_DMRII_ID = 0xFFFCDA;
        /// <summary>
        /// DMRII_DATA_ALL_CALL_ID and DMRII_RAW_DATA_PORT are not serialized.
        /// </summary>
        public int DMRII_DATA_ALL_CALL_ID = 0xFFFCDF;
        public int DMRII_RAW_DATA_PORT = 4004;

        /// <summary>
        /// The XNL timeout and retry count are memory-only.
        /// </summary>
        public int XNL_TIMEOUT = 3000;
        public int XNL_RETIRES = 3;

        /// <summary>
        /// Written with PutUint24InBuf and read with GetUint24FromBuf, in the group gated at
        /// 0x010005030039.
        /// </summary>
        public int CALL_END_HANG_TIME_MS = 1250;

        /// <summary>
        /// Memory-only, as is DATA_SCHEDULER_INTERVAL_MS below.
        /// </summary>
        public bool IS_ARBITRATING = true;

        public int DATA_SCHEDULER_INTERVAL_MS = 250;

        /// <summary>
        /// Sets the length of RF_NEIGHBOR_SITES in SetDefaults and the number of entries that
        /// Encode writes and Decode reads, so writer and reader must agree on it; with 8, the
        /// record holds 8 neighbor entries. The value itself is not serialized.
        /// </summary>
        public int MAX_NEIGHBOR_SITES = 8;
        public int MAX_NEIGHBOR_SITES_DISPLAYED = 5;

        /// <summary>
        /// Both entry limits are memory-only.
        /// </summary>
        public int MAX_SU_ENTRIES = 60000;
        public int MAX_GROUP_ENTRIES = 16000;

        /// <summary>
        /// Serialized near the end of the record and gated at 0x010600000229.
        /// </summary>
        public int MAX_SITES = 70;

        /// <summary>
        /// Written with PutUint32 and cast back to int by Decode.
        /// </summary>
        public int DataScheduler_Startup_Delay = 1;

        /// <summary>
        /// SITE_SOCKET_WATCHDOG_MS is memory-only. The three MULTISITE settings are serialized, the
        /// first two gated at 0xf and the ping interval at 0x010005030017.
        /// </summary>
        public long SITE_SOCKET_WATCHDOG_MS = 5000;
        public int MULTISITE_UDP_STARTING_PORT = 46000;
        public int MULTISITE_UDP_SOCKET_COUNT = 32;
        public int MULTISITE_PING_INTERVAL = 2500;

        /// <summary>
        /// Written as one byte, so only its low 8 bits survive.
        /// </summary>
        public int PRIVATE_CALL_TRY = 2;
        public int PRIVATE_CALL_RETRY_INTERVAL_MS = 2100;

        /// <summary>
        /// The age is cast to a byte and the sample time to int before writing; an age of 300
        /// seconds would come back as 44 (300 − 256).
        /// </summary>
        public long MAX_RESOURCE_AGE_SEC = 20;
        public long RESOURCE_AGE_SAMPLE_MS = 5000;

        /// <summary>
        /// Cast to int and written with PutUint16.
        /// </summary>
        public long SESSION_WATCHDOG_INTERVAL_MS = 3000;

        /// <summary>
        /// A 10 × 5 × 2 table of doubles, serialized as 100 values in row-major order with the last
        /// index fastest. Decode refills it in the same order, so changing any dimension changes
        /// the record layout for every reader.
        /// </summary>
        public double[,,] FQWT = 
	    {
		    {
			    {0.01, 1},
			    {2, 1},
			    {1, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {0.01, 1},
			    {3, 1},
			    {2, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {0.01, 1},
			    {1, 1},
			    {2, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {0.01, 1},
			    {0.01, 1},
			    {5, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {7, 1},
			    {1, 1},
			    {2, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {7, 1},
			    {1, 1},
			    {1, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {1, 0.5},
			    {1, 1},
			    {1, 1},
			    {1, 1},
			    {1, 1}
		    },
		    {
			    {1, 1},
			    {1, 1},
			    {1, 1},
			    {0.01, 1},
			    {0.01, 1}
		    },
		    {
			    {0.01, 1},
			    {0.01, 1},
			    {0.01, 1},
			    {1, 1},
			    {0.01, 1}
		    },
		    {
			    {0.01, 1},
			    {0.01, 1},
			    {0.01, 1},
			    {0.01, 1},
			    {1, 1}
		    }
	    };

        /// <summary>
        /// Each queue number is written as a single byte and read back with ReadByte, in this
        /// declaration order.
        /// </summary>
        public int NTI_NEIGHBOR_SESSION_Q = 6;
        public int NTI_RADIO_EN_DIS_Q = 11;
        public int NTI_CALL_ALERT_Q = 7;
        public int NTI_GROUP_FILE_TRANSFER_Q = 5;
        public int NTI_PRIVATE_CALL_QUERY_Q = 7;
        public int NTI_REG_Q = 4;
        public int NTI_SU_TEXT_Q = 5;
        public int NTI_LRRP_Q = 5;

        /// <summary>
        /// OTA_LRRP_CSBK_TRIES sits in the record as one byte between the LRRP port and the text
        /// port.
        /// </summary>
        public int OTA_LRRP_PORT = 4063;
        public int OTA_LRRP_CSBK_TRIES = 3;
        public int OTA_TEXT_PORT = 4061;
        public int OTA_TELEMETRY_PORT = 4062;
        public int OTA_RAW_PORT = 4004;
        /// <summary>
        /// Only the LRRP, PN, telemetry and raw listen ports travel together, in that order.
        /// TP_TEXT_LISTEN_PORT is written later, after CIRC_INTERVAL_MS, in the 0x010005030026
        /// group.
        /// </summary>
        public int TP_LRRP_LISTEN_PORT = 4001;
        public int TP_PN_LISTEN_PORT = 4005;
        public int TP_TEXT_LISTEN_PORT = 4007;
        public int TP_TELEMETRY_LISTEN_PORT = 4008;
        public int TP_RAW_LISTEN_PORT = 4004;
        /// <summary>
        /// PN_SOCKET_LIMIT and TMS_MSG_LIMIT_PER_SU are single bytes; the other two are written
        /// with PutUint16.
        /// </summary>
        public int PN_SUBSCRIPTION_LIMIT_PER_SOCKET = 1000;
        public int PN_SOCKET_LIMIT = 10;
        public int PN_SEND_DELAY_MS = 60;
        public int TMS_MSG_LIMIT_PER_SU = 10;

        /// <summary>
        /// Each enable flag is a 0/1 byte followed by a string and a port; Decode treats any
        /// nonzero flag byte as true.
        /// </summary>
        public bool TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR = false;
        public string TP_LRRP_FIXED_RESPONSE_ADDR = "";
        public int TP_LRRP_FIXED_RESPONSE_PORT = 0;
        /// <summary>
        /// Written as the second of the two delays, right after LRRP_DELAY_BEFORE_SEND_MS.
        /// </summary>
        public int TMS_DELAY_BEFORE_SEND_MS = 15000;

        public bool TP_TMS_ENABLE_FIXED_RESPONSE_ADDR = false;
        public string TP_TMS_FIXED_RESPONSE_ADDR = "";
        public int TP_TMS_FIXED_RESPONSE_PORT = 0;
        /// <summary>
        /// The first of the two delays; both are gated at 0x010005030037 and use the 24-bit put/get
        /// helpers.
        /// </summary>
        public int LRRP_DELAY_BEFORE_SEND_MS = 15000;

        /// <summary>
        /// Written as a single byte.
        /// </summary>
        public int MAX_BUSY_Q_SIZE = 30;
        public int REBOOT_DELAY_MS = 2500;

        /// <summary>
        /// Written as a 0/1 byte; Decode accepts any nonzero byte as true.
        /// </summary>
        public bool REPEATERS_ON = true;

        /// <summary>
        /// Cast to int and written with PutUint16; the SITE2NM timeout below is memory-only.
        /// </summary>
        public long NET_FAC_READ_TIMEOUT_MS = 2000;
        public long NET_FAC_SITE2NM_READ_TIMEOUT_MS = 60000;
        public int NET_MSG_TIMEOUT = 2500;

        /// <summary>
        /// The flag, the address string and the update interval close the 0x010005030023 group, in
        /// that order.
        /// </summary>
        public bool NTP_SERVER = true;
        public string NTP_SERVER_ADDRESS = "";
        public int NTP_CLIENT_UPDATE_INTERVAL_MS = 60000;

        public int RDAC_LISTEN_PORT = 38000;

        /// <summary>
        /// Written with PutUint32 in the 0x010005030026 group.
        /// </summary>
        public long CIRC_INTERVAL_MS = 7200000;
        /// <summary>
        /// A 32 × 2 table of minutes, all zero until set or decoded, serialized row by row as 64
        /// values.
        /// </summary>
        public int[,] BSI_SCHEDULE_MINUTES = new int[32, 2];

        /// <summary>
        /// Null until SetDefaults allocates it; for versions 0x010005030029 and later, Decode
        /// replaces it with a fresh array.
        /// </summary>
        public int[] RF_NEIGHBOR_SITES;

        /// <summary>
        /// Both are written with PutUint32 and gated at 0x010005030044.
        /// </summary>
        public long PRIVATE_CALL_TIMER_MS = 4000;
        public long EMERGENCY_CALL_TIMER_MS = 4000;

        /// <summary>
        /// The DEFAULT timer values here are memory-only.
        /// </summary>
        public long PRIVATE_CALL_TIMER_DEFAULT_MS = 4000;
        public long EMERGENCY_CALL_TIMER_DEFAULT_MS = 4000;

        /// <summary>
        /// NO_REG_RESPONSES and NO_ALLOWED_DATA_SES are one byte each in the 0x010005030031 group.
        /// NO_ALLOWED_VOICE_SES is written separately, after the call timers, in the 0x01000503004F
        /// group.
        /// </summary>
        public int NO_REG_RESPONSES = 1;
        public int NO_ALLOWED_DATA_SES = 29;
        public int NO_ALLOWED_VOICE_SES = 29;

        /// <summary>
        /// Serialized as a count byte followed by one byte per entry. Decode writes the entries
        /// into this existing four-element array, so a decoded count above 4 raises an exception
        /// that ends decoding there.
        /// </summary>
        public int[] ControlChListDisplay = { 1, 0, 0, 0 };
        /// <summary>
        /// RoHour and RoMinute have no initializer and start at 0; before writing, Encode resets
        /// either one to 0 when it is out of range.
        /// </summary>
        public bool DoTimedRollOver;
        public int RoHour;
        public int RoMinute;

        /// <summary>
        /// Written with PutUint16 and gated at 0x01010504005D.
        /// </summary>
        public int CIRC_LIMIT = 10;

        /// <summary>
        /// Both are written with PutUint24InBuf and gated at 0x010105040067.
        /// </summary>
        public int SOCKET_CONNECTION_TOKEN_TIMEOUT_MS = 600000;
        public int SERIAL_CONNECTION_TOKEN_TIMEOUT_MS = 60000;

        /// <summary>
        /// These hang-time defaults are memory-only.
        /// </summary>
        public int GROUP_CALL_HANG_TIME_DEFAULT_MS = 3000;
        public int PRIVATE_CALL_HANG_TIME_DEFAULT_MS = 4000;
        public int EMERGENCY_CALL_HANT_TIME_DEFAULT_MS = 4000;

        /// <summary>
        /// Written with PutUint32 and gated at 0x010105040069.
        /// </summary>
        public long CC_INTERFERENCE_DEBOUNCE_MS = 30000;

        /// <summary>
        /// Decode sets these two flags only when the byte is exactly 1, while the other flags
        /// accept any nonzero byte.
        /// </summary>
        public bool IGNORE_REPEATER_ALARMS;
        public bool FAILSOFT_ELIGIBLE;
        /// <summary>
        /// The duration is written with PutUint16 and the interval as one byte. Both belong to the
        /// 0x0103000000AD group along with FAILSOFT_ELIGIBLE and the remote programming port.
        /// </summary>
        public int FAILSOFT_BEACON_DURATION_MS = 480;
        public int FAILSOFT_BEACON_INTERVAL_SEC = 5;

        public int REMOTE_REPEATER_PROG_UDP_LISTEN_PORT = 38001;

        /// <summary>
        /// Written with PutUint16 and gated at 0x0103030100B6.
        /// </summary>
        public int MAX_TRAFFIC_SLOTS_PER_NETWORK = 400;

        /// <summary>
        /// Written as a 0/1 byte and gated at 0x01031C0000D3.
        /// </summary>
        public bool PN_ALL_REGISTRATIONS = false;

        /// <summary>
        /// Written as the enum's numeric value in one byte. Decode maps a value not defined in
        /// DiagnosticLogLevel to None, not back to this Error default.
        /// </summary>
        public DiagnosticLogLevel DIAG_DIAGNOSTIC_LOG_LEVEL = DiagnosticLogLevel.Error;
        /// <summary>
        /// The DIAG intervals use PutUint16, while the thresholds and counts are single bytes. In
        /// the record, the CPU warning and error thresholds come before
        /// DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT, not after it as declared here.
        /// </summary>
        public int DIAG_MAX_DOF_FILES = 3;
        public int DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS = 15;
        public int DIAG_MEMORY_TEST_INTERVAL_SECONDS = 15;
        public int DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD = 85;
        public int DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD = 95;
        public int DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS = 420;
        public int DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT = 4;
        public int DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD = 85;
        public int DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD = 95;
        public int DIAG_HD_TEST_INTERVAL_SECONDS = 15;
        public int DIAG_HD_PERCENT_USED_WARNING_THRESHOLD = 60;
        public int DIAG_HD_PERCENT_USED_ERROR_THRESHOLD = 70;
        public int DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS = 15;
        public int DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD = 80;
        public int DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD = 90;

        /// <summary>
        /// Decode replaces a decoded 0 with 36000.
        /// </summary>
        public int TRUSTED_CONNECTION_PORT = 36000;

        /// <summary>
        /// A long written with PutUint32; Decode replaces a decoded 0 with 18000.
        /// </summary>
        public long PRIVATE_PHONE_CALL_TOT_MS = 18000;

        /// <summary>
        /// Decode sends anything outside 60000 to 604800000 ms back to 604800000, so a decoded
        /// 30000 becomes 604800000.
        /// </summary>
        public int TMS_MAILBOX_TIMEOUT_MS = 604800000;  //1 week default

        /// <summary>
        /// The FGPS settings form the 0x010600000233 group, all single bytes except the exclusion
        /// list, which uses PutUint32. The four flags come before the reallocation hour and minute.
        /// MAX_FGPS_WINDOWS and MAX_FGPS_FRAMES are memory-only.
        /// </summary>
        public int FGPS_REPORT_SIZE = 10;
        public int FGPS_REPORT_SPACING = 2;
        public int FGPS_REPORT_CHANNELS_ENABLED = 28;
        public int FGPS_REPORT_CHANNELS = 28;
        public int FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST = 0;
        public int MAX_FGPS_WINDOWS = 70;
        public bool FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL = true;
        public bool FGPS_DAILY_REALLOCATION = false;
        public int FGPS_DAILY_REALLOCATION_HOUR = 23;
        /// <summary>
        /// Has no initializer, so it is 0.
        /// </summary>
        public int FGPS_DAILY_REALLOCATION_MINUTE;
        public bool FGPS_MISSED_REPORT_HANDLING = false;
        public int FGPS_30_SEC_MISSED_REPORT_THRESHOLD = 10;
        public int FGPS_1_MIN_MISSED_REPORT_THRESHOLD = 10;
        public int FGPS_2_MIN_MISSED_REPORT_THRESHOLD = 10;
        public int FGPS_4_MIN_MISSED_REPORT_THRESHOLD = 10;
        public int FGPS_8_MIN_MISSED_REPORT_THRESHOLD = 10;
        public int MAX_FGPS_FRAMES = 16;
        public bool FGPS_HISTORICAL_DATA_LOGGING = true;
        /// <summary>
        /// The last group in the record: both values use PutUint16 and are gated at 0x01060000025C.
        /// </summary>
        public int CSBK_REGISTRATION_DA682_THROTTLE_MS = 100;
        public int CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK = 76;

        /// <summary>
        /// The JITTER settings are memory-only.
        /// </summary>
        public bool JITTER_IS_DETECTION_ENABLED = true;
        public int JITTER_MAX_PACKET_COUNT = 150;
        public int JITTER_MIN_PACKET_COUNT = 50;

        public int JITTER_THRESHOLD = 20;

        public int JITTER_PACKET_INTERVAL_MS = 60;
        public int JITTER_RESET_PACKET_COUNT = 16;

        /// <summary>
        /// Two 0/1 bytes gated at 0x010600000227.
        /// </summary>
        public bool ENABLE_PRIORITY_MONITOR = false;
        public bool SITE_ALL_CALL_IS_PRIORITY_MONITOR = false;

        /// <summary>
        /// Gives field initializers plus the SetDefaults adjustments and nothing else.
        /// </summary>
        public NtiConfig()
        {
            SetDefaults();
        }

        /// <summary>
        /// Defaults are set first and Copy runs after, so memory-only fields keep this instance's
        /// defaults rather than the source's values.
        /// </summary>
        public NtiConfig(NtiConfig clone)
        {
            SetDefaults();
            Copy(clone);
        }

        /// <summary>
        /// Fields missing from an older, shorter record keep the defaults set just before.
        /// </summary>
        public NtiConfig(Stream s)
        {
            SetDefaults();
            Decode(s);
        }

        /// <summary>
        /// Round-trips through the binary record. Only serialized fields transfer, Version ends as
        /// EncodeVersion whatever the source held, and the shared CC slot arrives in CC_ID. Fields
        /// that are not serialized keep this instance's current values.
        /// </summary>
        public void Copy(NtiConfig from)
        {
            MemoryStream m = new MemoryStream();
            from.Encode(m);
            // Encode leaves the position at the end; without this rewind, Decode would begin past
            // the data.
            m.Position = 0;
            Decode(m);

        }

        /// <summary>
        /// Field initializers have already run, so MAX_NEIGHBOR_SITES is 8 here.
        /// </summary>
        private void SetDefaults()
        {
            // Must happen before any Encode, which indexes this array MAX_NEIGHBOR_SITES times.
            RF_NEIGHBOR_SITES = new int[MAX_NEIGHBOR_SITES];

            // Only the XRT application type changes the network and site identifiers; other types
            // keep the initializers 20 and 1.
            if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT)
            {
                LOCAL_NET_ID = 1;
                LOCAL_SITE_ID = 255;
            }
        }

        /// <summary>
        /// Takes everything above bit 40; for EncodeVersion 0x0106FFFFFFFF this gives 1.
        /// </summary>
        public int GetVMajor()
        {
            return (int)(Version >> 40);
        }

        /// <summary>
        /// Bits 32–39; for EncodeVersion this gives 6.
        /// </summary>
        public int GetVMinor()
        {
            return (int)((Version >> 32) & 0xff);
        }

        /// <summary>
        /// Bits 24–31; for EncodeVersion this gives 0xFF = 255.
        /// </summary>
        public int GetExternal()
        {
            return (int)((Version >> 24) & 0xff);
        }

        /// <summary>
        /// Bits 16–23; for EncodeVersion this gives 255.
        /// </summary>
        public int GetInternal()
        {
            return (int)((Version >> 16) & 0xff);
        }

        /// <summary>
        /// The low 16 bits; for EncodeVersion this gives 0xFFFF = 65535.
        /// </summary>
        public int GetVRev()
        {
            return (int)(Version & 0xffff);
        }

        /// <summary>
        /// Writes every serialized field in one fixed order that Decode mirrors group by group. A
        /// field inserted in the middle would shift every later field for readers, so new fields go
        /// at the end with a matching, higher threshold in Decode that EncodeVersion reaches.
        /// </summary>
        public void Encode(Stream os)
        {
            // Any exception is swallowed, for example one from indexing RF_NEIGHBOR_SITES, and the
            // stream then holds only the fields written before it.
            try
            {
                // Writes the constant rather than the Version field, so the record always claims
                // the newest layout.
                ByteShift.PutUint64(EncodeVersion, os);

                ByteShift.PutUint32(GROUP_CALL_HANG_TIME_MS, os);
                ByteShift.PutUint32(ARB_Q_TIME_MS, os);
                ByteShift.PutUint16(P2P_LISTEN_PORT, os);
                ByteShift.PutUint16(P2P_LISTENERS, os);
                // Compares the instance's Version, which Decode may have lowered to an older
                // stamped value; such an instance writes CC_ID here instead.
                if (Version > 0x01010504005C)
                    ByteShift.PutUint16(CC_INDEX_ENCODE, os);
                else
                    ByteShift.PutUint16(CC_ID, os);
                ByteShift.PutUint16(CC_SLOT, os);
                ByteShift.PutUint16(USER_RECORD_VERSION, os);
                ByteShift.PutUint16(LOCAL_SITE_ID, os);
                ByteShift.PutUint16(LOCAL_NET_ID, os);
                ByteShift.PutUint16(OTA_NETWORK_BYTE, os);

                ByteShift.PutUint32(CALL_ALERT_RETRY_MS, os);
                ByteShift.PutUint32(CALL_ALERT_RETRY, os);

                ByteShift.PutDouble(ATT_TH_ZERO, os);
                ByteShift.PutDouble(ATT_TH_ONE, os);
                ByteShift.PutDouble(ATT_TH_TWO, os);
                ByteShift.PutUint16(ATT_SAMPLE_MS, os);
                ByteShift.PutUint16(ATT_SAMPLES, os);
                ByteShift.PutUint16(OTA_MTU_BYTES, os);
                ByteShift.PutUint16(FRAGMENT_SIZE, os);
                ByteShift.PutUint32(CONTROLLER_DMRII_ID, os);

                ByteShift.PutUint16(MULTISITE_UDP_STARTING_PORT, os);
                ByteShift.PutUint16(MULTISITE_UDP_SOCKET_COUNT, os);

                ByteShift.PutUint16(MULTISITE_PING_INTERVAL, os);
                // Single-byte casts keep only the low 8 bits of the value.
                os.WriteByte((byte)PRIVATE_CALL_TRY);
                ByteShift.PutUint16(PRIVATE_CALL_RETRY_INTERVAL_MS, os);

                os.WriteByte((byte)MAX_RESOURCE_AGE_SEC);
                ByteShift.PutUint16((int)RESOURCE_AGE_SAMPLE_MS, os);
                ByteShift.PutUint16((int)SESSION_WATCHDOG_INTERVAL_MS, os);

                ByteShift.PutUint32(DataScheduler_Startup_Delay, os);

                // The outer index changes slowest and the last index fastest: FQWT[0,0,0],
                // FQWT[0,0,1], FQWT[0,1,0], and so on.
                for (int i = 0; i < FQWT.GetLength(0); i++)
                {
                    for (int j = 0; j < FQWT.GetLength(1); j++)
                    {
                        for (int k = 0; k < FQWT.GetLength(2); k++)
                        {
                            ByteShift.PutDouble(FQWT[i, j, k], os);
                        }
                    }
                }
                os.WriteByte((byte)NTI_NEIGHBOR_SESSION_Q);
                os.WriteByte((byte)NTI_RADIO_EN_DIS_Q);
                os.WriteByte((byte)NTI_CALL_ALERT_Q);
                os.WriteByte((byte)NTI_GROUP_FILE_TRANSFER_Q);
                os.WriteByte((byte)NTI_PRIVATE_CALL_QUERY_Q);
                os.WriteByte((byte)NTI_REG_Q);
                os.WriteByte((byte)NTI_SU_TEXT_Q);
                os.WriteByte((byte)NTI_LRRP_Q);

                ByteShift.PutUint16(OTA_LRRP_PORT, os);
                os.WriteByte((byte)OTA_LRRP_CSBK_TRIES);

                ByteShift.PutUint16(OTA_TEXT_PORT, os);
                ByteShift.PutUint16(OTA_TELEMETRY_PORT, os);
                ByteShift.PutUint16(OTA_RAW_PORT, os);

                ByteShift.PutUint16(TP_LRRP_LISTEN_PORT, os);
                ByteShift.PutUint16(TP_PN_LISTEN_PORT, os);
                ByteShift.PutUint16(TP_TELEMETRY_LISTEN_PORT, os);
                ByteShift.PutUint16(TP_RAW_LISTEN_PORT, os);

                ByteShift.PutUint16(PN_SUBSCRIPTION_LIMIT_PER_SOCKET, os);
                os.WriteByte((byte)PN_SOCKET_LIMIT);
                ByteShift.PutUint16(PN_SEND_DELAY_MS, os);
                os.WriteByte((byte)TMS_MSG_LIMIT_PER_SU);

                os.WriteByte((byte)MAX_BUSY_Q_SIZE);
                ByteShift.PutUint16(REBOOT_DELAY_MS, os);
                os.WriteByte(REPEATERS_ON ? (byte)1 : (byte)0);

                ByteShift.PutUint16((int)NET_FAC_READ_TIMEOUT_MS, os);
                ByteShift.PutUint16(NET_MSG_TIMEOUT, os);

                os.WriteByte(NTP_SERVER ? (byte)1 : (byte)0);
                StringByteShift.PutString(NTP_SERVER_ADDRESS, os);

                ByteShift.PutUint32(NTP_CLIENT_UPDATE_INTERVAL_MS, os);

                ByteShift.PutUint16(RDAC_LISTEN_PORT, os);

                ByteShift.PutUint32(CIRC_INTERVAL_MS, os);

                ByteShift.PutUint16(TP_TEXT_LISTEN_PORT, os);

                // Writes the table row by row, 64 values in all.
                for (int I = 0; I < BSI_SCHEDULE_MINUTES.GetLength(0); I++)
                {
                    for (int J = 0; J < BSI_SCHEDULE_MINUTES.GetLength(1); J++)
                    {
                        ByteShift.PutUint16(BSI_SCHEDULE_MINUTES[I, J], os);
                    }
                }

                // Writes exactly MAX_NEIGHBOR_SITES entries, whatever the array's length.
                for (int I = 0; I < MAX_NEIGHBOR_SITES; I++)
                {
                    ByteShift.PutUint16(RF_NEIGHBOR_SITES[I], os);
                }

                os.WriteByte(TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR ? (byte)1 : (byte)0);
                StringByteShift.PutString(TP_LRRP_FIXED_RESPONSE_ADDR, os);
                ByteShift.PutUint16(TP_LRRP_FIXED_RESPONSE_PORT, os);
                os.WriteByte(TP_TMS_ENABLE_FIXED_RESPONSE_ADDR ? (byte)1 : (byte)0);
                StringByteShift.PutString(TP_TMS_FIXED_RESPONSE_ADDR, os);
                ByteShift.PutUint16(TP_TMS_FIXED_RESPONSE_PORT, os);

                os.WriteByte((byte)NO_REG_RESPONSES);
                os.WriteByte((byte)NO_ALLOWED_DATA_SES);

                ByteShift.PutUint24InBuf(LRRP_DELAY_BEFORE_SEND_MS, os);
                ByteShift.PutUint24InBuf(TMS_DELAY_BEFORE_SEND_MS, os);

                ByteShift.PutUint24InBuf(CALL_END_HANG_TIME_MS, os);

                ByteShift.PutUint32(PRIVATE_CALL_TIMER_MS, os);
                ByteShift.PutUint32(EMERGENCY_CALL_TIMER_MS, os);

                os.WriteByte((byte)NO_ALLOWED_VOICE_SES);


                // The count byte comes first so that Decode knows how many entries follow.
                os.WriteByte((byte)ControlChListDisplay.Length);
                for (int i = 0; i < ControlChListDisplay.Length; ++i)
                {
                    os.WriteByte((byte)ControlChListDisplay[i]);
                }
                os.WriteByte(DoTimedRollOver ? (byte)1 : (byte)0);
                // The clamp changes the fields themselves, so an hour of 25 stays 0 after
                // encoding.
                if (RoHour < 0 || RoHour > 23)
                    RoHour = 0;
                if (RoMinute < 0 || RoMinute > 59)
                    RoMinute = 0;
                os.WriteByte((byte)RoHour);
                os.WriteByte((byte)RoMinute);

                ByteShift.PutUint16(CIRC_LIMIT, os);

                ByteShift.PutUint24InBuf(SOCKET_CONNECTION_TOKEN_TIMEOUT_MS, os);
                ByteShift.PutUint24InBuf(SERIAL_CONNECTION_TOKEN_TIMEOUT_MS, os);

                ByteShift.PutUint32(CC_INTERFERENCE_DEBOUNCE_MS, os);

                os.WriteByte(IGNORE_REPEATER_ALARMS ? (byte)1 : (byte)0);

                os.WriteByte(FAILSOFT_ELIGIBLE ? (byte)1 : (byte)0);
                ByteShift.PutUint16(FAILSOFT_BEACON_DURATION_MS, os);
                os.WriteByte((byte)FAILSOFT_BEACON_INTERVAL_SEC);
                ByteShift.PutUint16(REMOTE_REPEATER_PROG_UDP_LISTEN_PORT, os);

                ByteShift.PutUint16(MAX_TRAFFIC_SLOTS_PER_NETWORK, os);

                os.WriteByte(PN_ALL_REGISTRATIONS ? (byte)1 : (byte)0);

                // The numeric enum value goes out as one byte.
                os.WriteByte((byte)DIAG_DIAGNOSTIC_LOG_LEVEL);
                os.WriteByte((byte)DIAG_MAX_DOF_FILES);
                ByteShift.PutUint16(DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS, os);
                ByteShift.PutUint16(DIAG_MEMORY_TEST_INTERVAL_SECONDS, os);
                os.WriteByte((byte)DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD);
                os.WriteByte((byte)DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD);
                ByteShift.PutUint16(DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS, os);
                os.WriteByte((byte)DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD);
                os.WriteByte((byte)DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD);
                os.WriteByte((byte)DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT);
                ByteShift.PutUint16(DIAG_HD_TEST_INTERVAL_SECONDS, os);
                os.WriteByte((byte)DIAG_HD_PERCENT_USED_WARNING_THRESHOLD);
                os.WriteByte((byte)DIAG_HD_PERCENT_USED_ERROR_THRESHOLD);
                ByteShift.PutUint16(DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS, os);
                os.WriteByte((byte)DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD);
                os.WriteByte((byte)DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD);

                ByteShift.PutUint16(TRUSTED_CONNECTION_PORT, os);

                // A long written with PutUint32.
                ByteShift.PutUint32(PRIVATE_PHONE_CALL_TOT_MS, os);

                ByteShift.PutUint32(TMS_MAILBOX_TIMEOUT_MS, os);

                os.WriteByte((byte)(ENABLE_PRIORITY_MONITOR ? 1 : 0));
                os.WriteByte((byte)(SITE_ALL_CALL_IS_PRIORITY_MONITOR ? 1 : 0));

                ByteShift.PutUint16(MAX_SITES, os);

                os.WriteByte((byte)FGPS_REPORT_SIZE);
                os.WriteByte((byte)FGPS_REPORT_SPACING);
                os.WriteByte((byte)FGPS_REPORT_CHANNELS_ENABLED);
                os.WriteByte((byte)FGPS_REPORT_CHANNELS);
                ByteShift.PutUint32(FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST, os);
                os.WriteByte((byte)(FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL ? 1 : 0));
                os.WriteByte((byte)(FGPS_DAILY_REALLOCATION ? 1 : 0));
                os.WriteByte((byte)(FGPS_MISSED_REPORT_HANDLING ? 1 : 0));
                os.WriteByte((byte)(FGPS_HISTORICAL_DATA_LOGGING ? 1 : 0));
                os.WriteByte((byte)FGPS_DAILY_REALLOCATION_HOUR);
                os.WriteByte((byte)FGPS_DAILY_REALLOCATION_MINUTE);
                os.WriteByte((byte)FGPS_30_SEC_MISSED_REPORT_THRESHOLD);
                os.WriteByte((byte)FGPS_1_MIN_MISSED_REPORT_THRESHOLD);
                os.WriteByte((byte)FGPS_2_MIN_MISSED_REPORT_THRESHOLD);
                os.WriteByte((byte)FGPS_4_MIN_MISSED_REPORT_THRESHOLD);
                os.WriteByte((byte)FGPS_8_MIN_MISSED_REPORT_THRESHOLD);

                ByteShift.PutUint16(CSBK_REGISTRATION_DA682_THROTTLE_MS, os);
                ByteShift.PutUint16(CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK, os);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads fields in Encode's order. Each if-block is a layout group that a record contains
        /// only from the given version on, and thresholds rise down the method, so reading stops
        /// after the last group the version reaches. Fields outside the groups taken keep their
        /// current values.
        /// </summary>
        public void Decode(Stream ios)
        {
            // Any exception stops decoding silently; fields already read keep their new values,
            // and the rest keep their old ones.
            try
            {
                // Read first because every threshold below is compared against it.
                Version = ByteShift.GetUint64(ios);

                GROUP_CALL_HANG_TIME_MS = ByteShift.GetUint32(ios);
                ARB_Q_TIME_MS = ByteShift.GetUint32(ios);
                P2P_LISTEN_PORT = ByteShift.GetUint16(ios);
                P2P_LISTENERS = ByteShift.GetUint16(ios);
                // Receives whichever value Encode put in the shared CC slot.
                CC_ID = ByteShift.GetUint16(ios);
                CC_SLOT = ByteShift.GetUint16(ios);
                USER_RECORD_VERSION = ByteShift.GetUint16(ios);
                LOCAL_SITE_ID = ByteShift.GetUint16(ios);
                LOCAL_NET_ID = ByteShift.GetUint16(ios);
                OTA_NETWORK_BYTE = ByteShift.GetUint16(ios);
                CALL_ALERT_RETRY_MS = ByteShift.GetUint32(ios);
                CALL_ALERT_RETRY = ByteShift.GetUint32(ios);

                // 0xc and 0xf are far below the packed versions used later, so any record stamped
                // with a packed version passes both checks.
                if (Version >= 0xc)
                {
                    ATT_TH_ZERO = ByteShift.GetDouble(ios);
                    ATT_TH_ONE = ByteShift.GetDouble(ios);
                    ATT_TH_TWO = ByteShift.GetDouble(ios);
                    ATT_SAMPLE_MS = ByteShift.GetUint16(ios);
                    ATT_SAMPLES = ByteShift.GetUint16(ios);
                    OTA_MTU_BYTES = ByteShift.GetUint16(ios);
                    FRAGMENT_SIZE = ByteShift.GetUint16(ios);
                    CONTROLLER_DMRII_ID = (int)ByteShift.GetUint32(ios);
                }

                if (Version >= 0xf)
                {
                    MULTISITE_UDP_STARTING_PORT = ByteShift.GetUint16(ios);
                    MULTISITE_UDP_SOCKET_COUNT = ByteShift.GetUint16(ios);
                }

                // A record stamped 0x010005030023 passes this check and the next one but fails
                // 0x010005030026, so RDAC_LISTEN_PORT and every later field keep their defaults.
                if (Version >= 0x010005030017)
                {
                    MULTISITE_PING_INTERVAL = ByteShift.GetUint16(ios);
                    // Stream.ReadByte returns -1 at end of stream, and that -1 is stored as it is.
                    PRIVATE_CALL_TRY = ios.ReadByte();
                    PRIVATE_CALL_RETRY_INTERVAL_MS = ByteShift.GetUint16(ios);

                    MAX_RESOURCE_AGE_SEC = ios.ReadByte();
                    RESOURCE_AGE_SAMPLE_MS = (ByteShift.GetUint16(ios));
                    SESSION_WATCHDOG_INTERVAL_MS = (ByteShift.GetUint16(ios));

                    DataScheduler_Startup_Delay = (int)(ByteShift.GetUint32(ios));

                    // Refills the table in the same row-major order Encode used.
                    for (int i = 0; i < FQWT.GetLength(0); i++)
                    {
                        for (int j = 0; j < FQWT.GetLength(1); j++)
                        {
                            for (int k = 0; k < FQWT.GetLength(2); k++)
                            {
                                FQWT[i, j, k] = ByteShift.GetDouble(ios);
                            }
                        }
                    }
                }

                if (Version >= 0x010005030023)
                {
                    NTI_NEIGHBOR_SESSION_Q = ios.ReadByte();
                    NTI_RADIO_EN_DIS_Q = ios.ReadByte();
                    NTI_CALL_ALERT_Q = ios.ReadByte();
                    NTI_GROUP_FILE_TRANSFER_Q = ios.ReadByte();
                    NTI_PRIVATE_CALL_QUERY_Q = ios.ReadByte();
                    NTI_REG_Q = ios.ReadByte();
                    NTI_SU_TEXT_Q = ios.ReadByte();
                    NTI_LRRP_Q = ios.ReadByte();

                    OTA_LRRP_PORT = ByteShift.GetUint16(ios);
                    OTA_LRRP_CSBK_TRIES = ios.ReadByte();

                    OTA_TEXT_PORT = ByteShift.GetUint16(ios);
                    OTA_TELEMETRY_PORT = ByteShift.GetUint16(ios);
                    OTA_RAW_PORT = ByteShift.GetUint16(ios);

                    TP_LRRP_LISTEN_PORT = ByteShift.GetUint16(ios);
                    TP_PN_LISTEN_PORT = ByteShift.GetUint16(ios);
                    TP_TELEMETRY_LISTEN_PORT = ByteShift.GetUint16(ios);
                    TP_RAW_LISTEN_PORT = ByteShift.GetUint16(ios);

                    PN_SUBSCRIPTION_LIMIT_PER_SOCKET = ByteShift.GetUint16(ios);
                    PN_SOCKET_LIMIT = ios.ReadByte();
                    PN_SEND_DELAY_MS = ByteShift.GetUint16(ios);
                    TMS_MSG_LIMIT_PER_SU = ios.ReadByte();

                    MAX_BUSY_Q_SIZE = ios.ReadByte();
                    REBOOT_DELAY_MS = ByteShift.GetUint16(ios);
                    // Any nonzero byte counts as true.
                    REPEATERS_ON = (ios.ReadByte() == 0 ? false : true);

                    NET_FAC_READ_TIMEOUT_MS = ByteShift.GetUint16(ios);

                    NET_MSG_TIMEOUT = ByteShift.GetUint16(ios);

                    NTP_SERVER = (ios.ReadByte() == 0 ? false : true);
                    NTP_SERVER_ADDRESS = StringByteShift.GetString(ios);
                    NTP_CLIENT_UPDATE_INTERVAL_MS = (int)ByteShift.GetUint32(ios);
                }

                if (Version >= 0x010005030026)
                {
                    RDAC_LISTEN_PORT = ByteShift.GetUint16(ios);

                    CIRC_INTERVAL_MS = ByteShift.GetUint32(ios);

                    TP_TEXT_LISTEN_PORT = ByteShift.GetUint16(ios);

                    // Reads 64 values into the existing 32 × 2 array.
                    for (int I = 0; I < BSI_SCHEDULE_MINUTES.GetLength(0); I++)
                    {
                        for (int J = 0; J < BSI_SCHEDULE_MINUTES.GetLength(1); J++)
                        {
                            BSI_SCHEDULE_MINUTES[I, J] = ByteShift.GetUint16(ios);
                        }
                    }
                }

                if (Version >= 0x010005030029)
                {
                    // Reallocated at the current MAX_NEIGHBOR_SITES, so the array length follows
                    // that setting.
                    RF_NEIGHBOR_SITES = new int[MAX_NEIGHBOR_SITES];
                    for (int I = 0; I < MAX_NEIGHBOR_SITES; I++)
                    {
                        RF_NEIGHBOR_SITES[I] = ByteShift.GetUint16(ios);
                    }
                }

                if (Version >= 0x01000503002C)
                {
                    TP_LRRP_ENABLE_FIXED_RESPONSE_ADDR = (ios.ReadByte() == 0 ? false : true);
                    TP_LRRP_FIXED_RESPONSE_ADDR = StringByteShift.GetString(ios);
                    TP_LRRP_FIXED_RESPONSE_PORT = ByteShift.GetUint16(ios);
                    TP_TMS_ENABLE_FIXED_RESPONSE_ADDR = (ios.ReadByte() == 0 ? false : true);
                    TP_TMS_FIXED_RESPONSE_ADDR = StringByteShift.GetString(ios);
                    TP_TMS_FIXED_RESPONSE_PORT = ByteShift.GetUint16(ios);
                }

                if (Version >= 0x010005030031)
                {
                    NO_REG_RESPONSES = ios.ReadByte();
                    NO_ALLOWED_DATA_SES = ios.ReadByte();
                }

                if (Version >= 0x010005030037)
                {
                    LRRP_DELAY_BEFORE_SEND_MS = ByteShift.GetUint24FromBuf(ios);
                    TMS_DELAY_BEFORE_SEND_MS = ByteShift.GetUint24FromBuf(ios);
                }

                if (Version >= 0x010005030039)
                {
                    CALL_END_HANG_TIME_MS = ByteShift.GetUint24FromBuf(ios);
                }

                if (Version >= 0x010005030044)
                {
                    PRIVATE_CALL_TIMER_MS = ByteShift.GetUint32(ios);
                    EMERGENCY_CALL_TIMER_MS = ByteShift.GetUint32(ios);
                }

                if (Version >= 0x01000503004F)
                {
                    NO_ALLOWED_VOICE_SES = ios.ReadByte();
                }

                if (Version >= 0x01010504005C)
                {
                    // count comes from the record and is not checked against the array's length of
                    // 4.
                    int count = ios.ReadByte();
                    for (int i = 0; i < count; ++i)
                    {
                        ControlChListDisplay[i] = ios.ReadByte();
                    }
                    DoTimedRollOver = (ios.ReadByte() == 0 ? false : true);
                    RoHour = ios.ReadByte();
                    // An hour of 24 is folded to 0; other hours and any minute are stored
                    // unchecked, and the next Encode clamps them.
                    if (RoHour == 24)
                        RoHour = 0;
                    RoMinute = ios.ReadByte();

                }

                if (Version >= 0x01010504005D)
                {
                    CIRC_LIMIT = ByteShift.GetUint16(ios);
                }

                if (Version >= 0x010105040067)
                {
                    SOCKET_CONNECTION_TOKEN_TIMEOUT_MS = ByteShift.GetUint24FromBuf(ios);
                    SERIAL_CONNECTION_TOKEN_TIMEOUT_MS = ByteShift.GetUint24FromBuf(ios);
                }

                if (Version >= 0x010105040069)
                {
                    CC_INTERFERENCE_DEBOUNCE_MS = ByteShift.GetUint32(ios);
                }

                if (Version >= 0x01010504007E)
                {
                    // Only a byte of exactly 1 means true here.
                    IGNORE_REPEATER_ALARMS = ((ios.ReadByte() == 1) ? true : false);
                }

                if (Version >= 0x0103000000AD)
                {
                    FAILSOFT_ELIGIBLE = ((ios.ReadByte() == 1) ? true : false);
                    FAILSOFT_BEACON_DURATION_MS = ByteShift.GetUint16(ios);
                    FAILSOFT_BEACON_INTERVAL_SEC = ios.ReadByte();
                    REMOTE_REPEATER_PROG_UDP_LISTEN_PORT = ByteShift.GetUint16(ios);
                }

                if (Version >= 0x0103030100B6)
                {
                    MAX_TRAFFIC_SLOTS_PER_NETWORK = ByteShift.GetUint16(ios);
                }

                if (Version >= 0x01031C0000D3)
                {
                    PN_ALL_REGISTRATIONS = (ios.ReadByte() == 0 ? false : true);
                }

                if (Version >= 0x0104160001FB)
                {
                    int value = ios.ReadByte();
                    // A byte not defined in DiagnosticLogLevel selects None.
                    if (Enum.IsDefined(typeof(DiagnosticLogLevel), value))
                        DIAG_DIAGNOSTIC_LOG_LEVEL = (DiagnosticLogLevel)value;
                    else
                        DIAG_DIAGNOSTIC_LOG_LEVEL = DiagnosticLogLevel.None;
                    DIAG_MAX_DOF_FILES = ios.ReadByte();
                    DIAG_DEAD_LOCK_TEST_INTERVAL_SECONDS = ByteShift.GetUint16(ios);
                    DIAG_MEMORY_TEST_INTERVAL_SECONDS = ByteShift.GetUint16(ios);
                    DIAG_MEMORY_TEST_HEAP_PERCENT_USED_WARNING_THRESHOLD = ios.ReadByte();
                    DIAG_MEMORY_TEST_HEAP_PERCENT_USED_ERROR_THRESHOLD = ios.ReadByte();
                    DIAG_CPU_UTIL_TEST_INTERVAL_SECONDS = ByteShift.GetUint16(ios);
                    DIAG_CPU_UTIL_TEST_PERCENT_USED_WARNING_THRESHOLD = ios.ReadByte();
                    DIAG_CPU_UTIL_TEST_PERCENT_USED_ERROR_THRESHOLD = ios.ReadByte();
                    DIAG_CPU_UTIL_TEST_MAX_CPU_COUNT = ios.ReadByte();
                    DIAG_HD_TEST_INTERVAL_SECONDS = ByteShift.GetUint16(ios);
                    DIAG_HD_PERCENT_USED_WARNING_THRESHOLD = ios.ReadByte();
                    DIAG_HD_PERCENT_USED_ERROR_THRESHOLD = ios.ReadByte();
                    DIAG_FILE_DESCRIPTORS_TEST_INTERVAL_SECONDS = ByteShift.GetUint16(ios);
                    DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_WARNING_THRESHOLD = ios.ReadByte();
                    DIAG_FILE_DESCRIPTORS_TEST_PERCENT_USED_ERROR_THRESHOLD = ios.ReadByte();
                }

                if (Version >= 0x0105000001FF)
                {
                    TRUSTED_CONNECTION_PORT = ByteShift.GetUint16(ios);
                    // A zero port falls back to 36000.
                    if (TRUSTED_CONNECTION_PORT == 0)
                        TRUSTED_CONNECTION_PORT = 36000;
                    PRIVATE_PHONE_CALL_TOT_MS = (int)ByteShift.GetUint32(ios);
                    // A zero timeout falls back to 18000.
                    if (PRIVATE_PHONE_CALL_TOT_MS == 0)
                        PRIVATE_PHONE_CALL_TOT_MS = 18000;
                }

                if (Version >= 0x01050000021A)
                {
                    TMS_MAILBOX_TIMEOUT_MS = (int)ByteShift.GetUint32(ios);
                    // The accepted range is 60000 to 604800000 inclusive; for example, 30000 fails
                    // the lower bound and becomes 604800000.
                    if (TMS_MAILBOX_TIMEOUT_MS < TEXT_MSG_RETENTION_MIN_MS 
                          || TMS_MAILBOX_TIMEOUT_MS > TEXT_MSG_RETENTION_MAX_MS)
                        TMS_MAILBOX_TIMEOUT_MS = TEXT_MSG_RETENTION_DEFAULT_MS;
                }

                if (Version >= 0x010600000227)
                {
                    ENABLE_PRIORITY_MONITOR = (ios.ReadByte() == 0 ? false : true);
                    SITE_ALL_CALL_IS_PRIORITY_MONITOR = (ios.ReadByte() == 0 ? false : true);
                }

                if (Version >= 0x010600000229)
                {
                    MAX_SITES = ByteShift.GetUint16(ios);
                }

                // Mirrors Encode's FGPS order: four counts, the exclusion list, four flags, the
                // reallocation time, then five thresholds.
                if (Version >= 0x010600000233)
                {
                    FGPS_REPORT_SIZE = ios.ReadByte();
                    FGPS_REPORT_SPACING = ios.ReadByte();
                    FGPS_REPORT_CHANNELS_ENABLED = ios.ReadByte();
                    FGPS_REPORT_CHANNELS = ios.ReadByte();
                    FGPS_REPEATER_TIMESLOT_EXCLUSION_LIST = (int) ByteShift.GetUint32(ios);
                    FGPS_OVERFLOW_TO_NON_FGPS_CHANNEL = (ios.ReadByte() == 0 ? false : true);
                    FGPS_DAILY_REALLOCATION = (ios.ReadByte() == 0 ? false : true);
                    FGPS_MISSED_REPORT_HANDLING = (ios.ReadByte() == 0 ? false : true);
                    FGPS_HISTORICAL_DATA_LOGGING = (ios.ReadByte() == 0 ? false : true);
                    FGPS_DAILY_REALLOCATION_HOUR = ios.ReadByte();
                    FGPS_DAILY_REALLOCATION_MINUTE = ios.ReadByte();
                    FGPS_30_SEC_MISSED_REPORT_THRESHOLD = ios.ReadByte();
                    FGPS_1_MIN_MISSED_REPORT_THRESHOLD = ios.ReadByte();
                    FGPS_2_MIN_MISSED_REPORT_THRESHOLD = ios.ReadByte();
                    FGPS_4_MIN_MISSED_REPORT_THRESHOLD = ios.ReadByte();
                    FGPS_8_MIN_MISSED_REPORT_THRESHOLD = ios.ReadByte();
                }

                // The last group in the layout; fields added later belong after it under a higher
                // threshold.
                if (Version >= 0x01060000025C)
                {
                    CSBK_REGISTRATION_DA682_THROTTLE_MS = ByteShift.GetUint16(ios);
                    CSBK_REGISTRATION_DA682_SITE_COUNT_HIGH_WATER_MARK = ByteShift.GetUint16(ios);
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
