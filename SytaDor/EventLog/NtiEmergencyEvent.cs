/*
 * Logs an emergency from a source to a target. Both are 24-bit identifiers, carried in
 * source-then-target order.
 */
using System.IO;
using Trident;

namespace SytaDor.EventLog {
    public class NtiEmergencyEvent : NtiEvent {
        public const int EV_TYPE = 16;
        public int SrcId;
        public int TgtId;

        public override void EncodeBody(Stream os) {
            ByteShift.PutUint24InBuf(SrcId, os);
            ByteShift.PutUint24InBuf(TgtId, os);
        }

        public override void DecodeBody(Stream ios) {
            SrcId = ByteShift.GetUint24FromBuf(ios);
            TgtId = ByteShift.GetUint24FromBuf(ios);
        }

        public override string Details {
            // Only the source id is passed to the template, so the target id is round-tripped but
            // does not appear in Details.
            get { return string.Format(Translator.Lang.GetString("@NtiEmergencyEvent_KEY_1"), SrcId.ToString()); }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiEmergencyEvent_KEY_2"); }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }
    }
}
