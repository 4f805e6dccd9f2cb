/*
 * Network message, op code 0x0043, carrying NtiVersion, reboot count, failover role and state,
 * hardware platform, network, site and CC ids, NtiKey and several capacity counts; Accept
 * dispatches it to the visitor.
 */
using System;
using SytaDor.Failover;

namespace SytaDor
{
    public class NnmNtiInfoResp : NtiNetMsg
    {
        public const int OP_CODE = 67;//0x0043

        /// <summary>
        /// Password encryption key
        /// </summary>
        public string NtiKey = "";
        public ulong NtiVersion;

        private FailoverRole role;

        public ulong NtiReboots;
        public int AdccNoTalkpaths;
        public int NtiVersionTypeNum;
        public string WindRiverVersion = "";
        public int NetworkId;
        public int SiteId;
        public int CcId;
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public int[] CcList = new int[0];
        public int MaxTrafficSlotsPerNetwork;
        private FailoverState state;
        public FailoverRole Role
        {
            get { return role; }
            set { role = value; }
        }
        /// <summary>
        /// Second accessor for the NtiVersion field; both read and write the same value.
        /// </summary>
        public ulong GetNtiVersionLong
        {
            get
            {
                return NtiVersion;
            }
            set
            {
                NtiVersion = value;
            }
        }

        public HwPlatformType HwPlatform { get; set; }
        public enum HwPlatformType : int
        {
            DA_682 = 0,
            DA_685 = 1,
        }

        /// <summary>
        /// Bits 40 and up give major, bits 32 to 39 minor and the low 16 bits release; bits 16 to
        /// 31 are not shown. For example (1 &lt;&lt; 40) | (2 &lt;&lt; 32) | 3 formats as "1.2.3".
        /// </summary>
        public static string GetNtiVersionString(ulong version)
        {
            int major, minor, release;
            string tmp = "";
            major = (int)(version >> 40);
            minor = (int)((version >> 32) & 0xff);
            release = (int)(version & 0xffff);
            tmp = String.Format("{0}.{1}.{2}", major, minor, release);
            return tmp;
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public FailoverState State
        {
            get { return state; }
            set { state = value; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public int FgpsReportChannelsEnabled = new int();
    }
}
