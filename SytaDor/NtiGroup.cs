/*
 * Group unit record of record type 2, keyed as "GROUP_" plus its id, holding a timestamp, flag
 * bits and lists of restricted and permanently registered sites.
 */
using System.Collections.Generic;

namespace SytaDor
{
    public class NtiGroup : NtiUnitRecord
    {
        public const int RECORD_TYPE = 2;
        private const int IS_PRIORITY_MONITOR = 1;

        public ulong TimeStamp;

        public int groupFlags;

        /// <summary>
        /// Only bit 0x1 of groupFlags is touched, so the other bits survive: flags of 6 become 7
        /// when set and return to 6 when cleared.
        /// </summary>
        public bool IsPriorityMonitor
        {
            get
            {
                return ((groupFlags & IS_PRIORITY_MONITOR) == IS_PRIORITY_MONITOR);
            }

            set
            {
                if (value)
                {
                    groupFlags |= IS_PRIORITY_MONITOR;
                }
                else
                {
                    groupFlags &= ~IS_PRIORITY_MONITOR;
                }
            }
        }

        public List<int> RestrictedSites = new List<int>();

        public List<int> PermanentlyRegisteredSites = new List<int>();

        public override string GetKey()
        {
            return MakeKey(Id);
        }

        public override int GetRecordType()
        {
            return RECORD_TYPE;
        }

        public override ulong GetTimeStamp()
        {
            return TimeStamp;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<int> GetRestrictedSites()
        {
            return RestrictedSites;
        }

        /// <summary>
        /// Standard Visitor method
        /// </summary>
        /// <param name="visitor">Visitor</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Id 42 gives "GROUP_42"; NtiPrimaryGroup inherits GetKey, so both record types use this
        /// key form.
        /// </summary>
        public static string MakeKey(int id)
        {
            string key = "GROUP_" + id;
            return key;
        }
    }
}
