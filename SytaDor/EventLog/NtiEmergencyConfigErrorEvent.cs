/*
 * Logs an emergency call that failed a configuration check. The body is a 24-bit source unit, a
 * 24-bit target group, a one-byte call request type and a 16-bit error code, written and read in
 * that order. Details formats the two ids and the description of the error code read as
 * EmergencyConfigErrorEnum.
 */
using System.IO;
using System.Text;
using SytaDor.Util.ComEnum;
using Trident;

namespace SytaDor.EventLog {
    public class NtiEmergencyConfigErrorEvent : NtiEvent {
        public const int EV_TYPE = 24;

        public int sourceUnitId;
        public int targetGroupId;
        public int callRequestType;

        public int errorCode;

        public override void EncodeBody(Stream os) {
            ByteShift.PutUint24InBuf(sourceUnitId, os);
            ByteShift.PutUint24InBuf(targetGroupId, os);
            // Only the low byte of callRequestType is kept, giving a range of 0 to 255. errorCode
            // is limited to 0 to 65535 by its 16-bit field.
            os.WriteByte((byte) callRequestType);
            ByteShift.PutUint16(errorCode, os);
        }

        public override void DecodeBody(Stream ios) {
            sourceUnitId = ByteShift.GetUint24FromBuf(ios);
            targetGroupId = ByteShift.GetUint24FromBuf(ios);
            callRequestType = ios.ReadByte();
            errorCode = ByteShift.GetUint16(ios);
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiEmergencyConfigErrorEvent_KEY_1"); }
        }

        public override string Details {
            get {
                var sb = new StringBuilder();
                // Slot {0} is the source unit, {1} the target group, and {2} the error
                // description.
                sb.AppendFormat(Translator.Lang.GetString("@NtiEmergencyConfigErrorEvent_KEY_2"),
                                sourceUnitId,
                                targetGroupId,
                                ((EmergencyConfigErrorEnum) errorCode).Description());
                return sb.ToString();
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }
    }
}
