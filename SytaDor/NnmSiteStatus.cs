/*
 * Network message with op code 0x003B describing one site: its number, its connection state, its
 * registered units and its permanently registered groups, plus a version number held in ssVersion.
 */
using System.Collections.Generic;

namespace SytaDor
{
    public class NnmSiteStatus : NtiNetMsg
    {
        public const int ENCODE_VERSION = 3;
        public const int OP_CODE = 0x003B;

        public int SiteNo;
        public bool IsConnected;
        /// <summary>
        /// Each array is one registration record whose slots are read with the RU_REC_* indexes 0
        /// to 4; for example, entry[RU_REC_ID] is slot 1.
        /// </summary>
        public List<int[]> RegisteredUnits = new List<int[]>();
        public List<int> PermRegisteredGroups = new List<int>();

        /// <summary>
        /// Reads and writes the public ssVersion field, so both names refer to the same value.
        /// </summary>
        public int SiteStatusVersion
        {
            get { return ssVersion; }
            set { ssVersion = value; }
        } 

        public int ssVersion;
        public bool IpMismatched;

        public const int RU_REC_TYPE = 0;
        public const int RU_REC_ID = 1;
        public const int RU_REC_SUB_ID = 2;
        public const int RU_REC_MG_ID = 3;
        public const int RU_REC_ERG_ID = 4;

        /// <summary>
        /// This version is the minimum version supporting a registration record with 32-bit participants.
        /// </summary>
        public const ulong MINIMUM_VERISON_SUPPORTING_32BIT = 1103806595072UL;

        private int TrafficSlotsPlaceholder; // Placholder for TrafficSlots
        public int TrafficSlots;

        public NnmSiteStatus() {}

        /// <summary>
        /// Returns the same list object, so changes made by the caller alter this message.
        /// </summary>
        public List<int[]> GetRegisteredUnits() { return RegisteredUnits; }

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
