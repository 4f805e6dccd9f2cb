/*
 * Logs an occurrence that has no payload. EncodeBody and DecodeBody write and read nothing,
 * Details is empty, and only the event type and translated title identify the entry.
 */
using System.IO;

namespace SytaDor.EventLog {
    public class NtiBsiEvent : NtiEvent {
        public const int EV_TYPE = 5;

        public NtiBsiEvent() { }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiBsiEvent_KEY_1"); }
        }

        public override string Details {
            get { return ""; }
        }

        public override void EncodeBody(Stream os) { }

        public override void DecodeBody(Stream ios) { }
    }
}
