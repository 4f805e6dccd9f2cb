/*
 * Event log entry of type 3 * 16 = 48 naming a repeater and a time slot. The body is the repeater
 * id via PutUint16 followed by one time-slot byte, decoded in that order and formatted into a
 * localized template.
 */
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiDigitalBsiWithInfoEvent : NtiEvent
    {
        public const int EV_TYPE = (3 * 16);

        public int RepeaterId { get; set; }

        public int TimeSlot { get; set; }

        public NtiDigitalBsiWithInfoEvent() { }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiDigitalBsiWithInfoEvent_Title"); } }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiDigitalBsiWithInfoEvent_Details"), RepeaterId, TimeSlot);
            }
        }

        # region Serialization methods
        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint16(RepeaterId, os);
            // Only the low byte of TimeSlot is written, so values above 255 do not round-trip.
            os.WriteByte((byte)TimeSlot);
        }

        public override void DecodeBody(Stream ios)
        {
            RepeaterId = ByteShift.GetUint16(ios);
            // Gets -1 if the stream has ended, since ReadByte reports end of stream that way.
            TimeSlot = ios.ReadByte();
        }
        #endregion
    }        
}
