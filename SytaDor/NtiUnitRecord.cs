/*
 * Abstract base for unit records such as NtiGroup, holding the id, alias, notes, priority and two
 * flag words, plus the record version seen when decoding. Subclasses supply the key, the record
 * type and the timestamp, and dispatch visitors.
 */
namespace SytaDor
{
    public abstract class NtiUnitRecord : INtiNetMsgElement
    {
        public const int EncodeRecVersion = 12;

        /// <summary>
        /// The format byte written before a record's id; the decoder reads it as the record
        /// version. TYPE_STRING is the current layout, whose alias and notes use the connection's
        /// string codecs (version 6 and later).
        /// </summary>
        public enum FormatCode
        {
            TYPE_STRING = EncodeRecVersion
        }

        /// <summary>
        /// Bounds for Id; nothing in this class enforces them when Id is assigned.
        /// </summary>
        public const int MIN_ID = 0x1;
        public const int MAX_ID = 0xFFFC9F;

        private const int DISABLED_FLAG = 0x1;
        private const int INBOUND_INTERCONNECT = 0x4;

        public int Id;
        public string Alias = "";
        public string Notes = "";
        /// <summary>
        /// Starts equal to EncodeRecVersion, 12, so a record built in code reports the current
        /// format.
        /// </summary>
        public int DecodedRecVersion = EncodeRecVersion;

        public int msbUnitFlags;
        public int lsbUnitFlags;

        public int Priority;

        public bool IsDisabled()
        {
            return ((lsbUnitFlags & DISABLED_FLAG) == DISABLED_FLAG);
        }

        /// <summary>
        /// Only bit 0x1 of lsbUnitFlags changes: with flags of 4, SetDisabled(true) gives 5 and
        /// InboundInterCon() stays true, and SetDisabled(false) gives 4 again.
        /// </summary>
        public void SetDisabled(bool val)
        {
            if (val)
            {
                lsbUnitFlags |= DISABLED_FLAG;
            }
            else
            {
                lsbUnitFlags &= ~DISABLED_FLAG;
            }
        }

        public bool InboundInterCon()
        {
            return ((lsbUnitFlags & INBOUND_INTERCONNECT) == INBOUND_INTERCONNECT);
        }

        /// <summary>
        /// Uses bit 0x4 in the same way and leaves the disabled bit unchanged.
        /// </summary>
        public void SetInboundInterCon(bool val)
        {
            if (val)
            {
                lsbUnitFlags |= INBOUND_INTERCONNECT;
            }
            else
            {
                lsbUnitFlags &= ~INBOUND_INTERCONNECT;
            }
        }

        /// <summary>
        /// Maps record types 1, 2, 3 and 10 to translated names through Translator.Lang; any other
        /// type, such as 4, yields an empty string.
        /// </summary>
        public static string GetRecordTypeDescription(int recordType)
        {
            string description = string.Empty;
            switch (recordType)
            {
                case 1:
                    description = Translator.Lang.GetString("@NtiUnitRecord_Type_Subscriber");
                    break;
                case NtiGroup.RECORD_TYPE:
                    description = Translator.Lang.GetString("@NtiUnitRecord_Type_Group");
                    break;
                case NtiPrimaryGroup.RECORD_TYPE:
                    description = Translator.Lang.GetString("@NtiUnitRecord_Type_Multigroup");
                    break;
                case 10:
                    description = Translator.Lang.GetString("@NtiUnitRecord_Type_SiteAllCallGroup");
                    break;

            }
            return description;
        }

        public abstract string GetKey();

        public abstract int GetRecordType();

        public abstract ulong GetTimeStamp();

        public abstract void Accept(INtiNetMsgElementVisitor visitor);
    }
}
