/*
 * Logs whether the control channel is online. EncodeBody writes a one-byte flag as 1 or 0,
 * DecodeBody reads it back, and Details picks the online or offline text. The field starts true,
 * so an instance from the parameterless constructor reports online until it is decoded or set.
 */
using System.IO;

namespace SytaDor.EventLog {
    public class NtiControlChannelStatusEvent : NtiEvent {
        public const int EV_TYPE = 13;
        private bool isOnline = true;

        public NtiControlChannelStatusEvent() { }

        public NtiControlChannelStatusEvent(bool isOnline) {
            this.isOnline = isOnline;
        }

        public bool IsOnline {
            set { isOnline = value; }
            get { return isOnline; }
        }

        public override void EncodeBody(Stream os) {
            os.WriteByte(isOnline ? (byte) 1 : (byte) 0);
        }

        public override void DecodeBody(Stream ios) {
            // Any nonzero byte reads as online.
            isOnline = ios.ReadByte() != 0 ? true : false;
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiControlChannelStatusEvent_KEY_1"); }
        }

        public override string Details {
            get {
                return
                    string.Format(Translator.Lang.GetString("@NtiControlChannelStatusEvent_KEY_2"),
                        isOnline
                            ? Translator.Lang.GetString("@NtiControlChannelStatusEvent_KEY_3")
                            : Translator.Lang.GetString("@NtiControlChannelStatusEvent_KEY_4"));
            }
        }
    }
}
