using System.IO;
using System.Text;
using Trident;

namespace SytaDor.EventLog {
    /// <summary>
    /// Encapsulation a no-payload data packet.
    /// It is possible to mean one of:
    /// 1. a go-ahead prior to sending a data packet
    /// 2. an ack during a data transfer
    /// 3. a nak during a data transfer or prior to sending a data packet</summary>
    /// <seealso cref="NtiDataGoaheadEvent"/>
    public class NtiDataGoaheadEvent : NtiEvent {
        public const int EV_TYPE = 25;

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiDataGoaheadEvent_KEY_1"); }
        }

        public override string Details {
            get {
                var sb = new StringBuilder();

                // Only 254 and 255 add a prefix line; other reason codes show only the source and
                // target line.
                switch (NakReason) {
                        // NAK
                    case 254:
                        sb.AppendFormat(Translator.Lang.GetString("@NtiDataGoaheadEvent_KEY_2"), TargetId);
                        break;

                        // NAK
                    case 255:
                        sb.AppendFormat(Translator.Lang.GetString("@NtiDataGoaheadEvent_KEY_3"), TargetId);
                        break;
                }

                sb.AppendFormat(Translator.Lang.GetString("@NtiDataGoaheadEvent_KEY_4"), SourceId, TargetId);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the source identifier.
        /// </summary>
        /// <value>The source identifier of the data transfer.</value>
        public int SourceId { get; set; }

        /// <summary>
        /// Gets or sets the target identifier.
        /// </summary>
        /// <value>The target identifier of the data transfer.</value>
        public int TargetId { get; set; }

        /// <summary>
        /// Gets or sets the NAK reason.
        /// A reason code if any of the POSSIBLE_RECIPIENT_RESULT enum;
        /// 254 to represent SR_TIMEOUT, 255 to represent NOT_QUERIED</summary>
        /// <seealso cref="DataStatus"/>
        public int NakReason { get; set; }

        /// <summary>
        /// Source and target ids are 24 bits each and the reason is one byte, so codes above 255
        /// are truncated.
        /// </summary>
        public override void EncodeBody(Stream os) {
            ByteShift.PutUint24InBuf(SourceId, os);
            ByteShift.PutUint24InBuf(TargetId, os);
            os.WriteByte((byte) NakReason);
        }

        public override void DecodeBody(Stream ios) {
            SourceId = ByteShift.GetUint24FromBuf(ios);
            TargetId = ByteShift.GetUint24FromBuf(ios);
            NakReason = ios.ReadByte();
        }
    }
}
