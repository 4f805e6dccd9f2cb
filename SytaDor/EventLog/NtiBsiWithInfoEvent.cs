/*
 * Logs an occurrence for one repeater. RepeaterNo travels as a single byte and is formatted into a
 * translated template in Details.
 */
using System.IO;

namespace SytaDor.EventLog {
    public class NtiBsiWithInfoEvent : NtiEvent {
        public const int EV_TYPE = 8;
        public int RepeaterNo = 0;

        public override void EncodeBody(Stream os) {
            // Only the low byte is written, so repeater numbers above 255 do not round-trip. For
            // example, 300 is read back as 44.
            os.WriteByte((byte) RepeaterNo);
        }

        public override void DecodeBody(Stream ios) {
            RepeaterNo = ios.ReadByte();
        }

        public override string Details {
            get { return string.Format(Translator.Lang.GetString("@NtiBsiWithInfoEvent_KEY_1"), RepeaterNo.ToString()); }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiBsiWithInfoEvent_KEY_2"); }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }
    }
}
