/*
 * Logs an on/off state as a one-byte body. EncodeBody writes 1 for on and 0 for off, and Details
 * puts the translated text of the boolean into a template.
 */
using System.IO;

namespace SytaDor.EventLog {
    public class NtiAtbEvent : NtiEvent {
        public const int EV_TYPE = 1;
        public bool IsOn = false;

        public NtiAtbEvent() { }

        public override string Details {
            get {
                // IsOn.ToString() yields "True" or "False", which goes through the translator's
                // generated-string lookup before formatting.
                return string.Format(Translator.Lang.GetString("@NtiAtbEvent_KEY_1"), 
                                     Translator.Lang.GetDotNetGeneratedString(IsOn.ToString()));
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override void EncodeBody(Stream os) {
            os.WriteByte(IsOn ? (byte) 1 : (byte) 0);
        }

        public override void DecodeBody(Stream ios) {
            // Any nonzero byte reads as on, so a stored 2 still gives IsOn true.
            IsOn = ios.ReadByte() != 0 ? true : false;
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiAtbEvent_KEY_2"); }
        }
    }
}
