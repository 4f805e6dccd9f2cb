/*
 * Logs the outcome of an over-the-air codeplug operation for one subscriber unit. The body is a
 * 24-bit suId, a one-byte success flag and a free-text remarks string, written and read in that
 * order. Details joins the translated label, the id, the success or failure text and, when
 * present, the remarks after a colon.
 */
using System.IO;
using System.Text;
using Trident;

namespace SytaDor.EventLog {
    public class NtiCodeplugOTAEvent : NtiEvent {
        public const int EV_TYPE = 17;

        public int suId;
        public bool result = false;
        public string remarks = "";

        public NtiCodeplugOTAEvent() { }

        public override string Details {
            get {
                var sb = new StringBuilder();
                sb.Append(Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_1"));
                sb.Append(suId);
                sb.Append(result
                    ? Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_2")
                    : Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_3"));
                // remarks starts empty, so an event without remarks gets no trailing colon.
                if (remarks.Length > 0) {
                    sb.Append(": ");
                    sb.Append(remarks);
                }

                return sb.ToString();
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_4"); }
        }

        public override void EncodeBody(Stream os) {
            ByteShift.PutUint24InBuf(suId, os);
            os.WriteByte(result ? (byte) 1 : (byte) 0);
            StringByteShift.PutString(remarks, os);
        }

        public override void DecodeBody(Stream ios) {
            suId = ByteShift.GetUint24FromBuf(ios);
            // Any nonzero byte reads as success.
            result = ios.ReadByte() != 0 ? true : false;
            remarks = StringByteShift.GetString(ios);
        }
    }
}
