/*
 * Event log entry of type 3 * 16 + 1 = 49 for a failure on a repeater time slot, with an error
 * kind from ErrorTypeValues. The body is the repeater id via PutUint16, one time-slot byte and one
 * error byte. Details picks a localized text for the error kind and formats it with the id and
 * slot.
 */
using System;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiDigitalBsiErrorEvent : NtiEvent
    {
        /// <summary>
        /// Vals for digital BSI error event type.
        /// </summary>
        public enum ErrorTypeValues { MAX_NAC_COUNT_REACHED = 0, FAILED_NO_CWID_STRING = 1, FAILED_ON_GOING_CALL = 2, FAILED_INBOUND_CALL = 3, FAILED_UNKNOWN_REASON = 4 };

        public const int EV_TYPE = (3 * 16) + 1;

        public int RepeaterId { get; set; }

        public int TimeSlot { get; set; }

        /// <summary>
        /// Defaults to FAILED_UNKNOWN_REASON, which DecodeBody keeps when the stored byte is not a
        /// declared value.
        /// </summary>
        public ErrorTypeValues ErrorType = ErrorTypeValues.FAILED_UNKNOWN_REASON;

        public NtiDigitalBsiErrorEvent() { }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiDigitalBsiErrorEvent_Title"); } }

        public override string Details
        {
            get
            {
                // Every declared kind has a case below; any other value assigned to the field
                // leaves msg empty.
                string msg = string.Empty;
                switch(ErrorType)
                {
                    case ErrorTypeValues.MAX_NAC_COUNT_REACHED: msg = Lang.GetString("@NtiDigitalBsiErrorEvent_ErrorValues_MaxNakCountReached"); break;
                    case ErrorTypeValues.FAILED_NO_CWID_STRING: msg = Lang.GetString("@NtiDigitalBsiErrorEvent_ErrorValue_No_CWID"); break;
                    case ErrorTypeValues.FAILED_ON_GOING_CALL: msg = Lang.GetString("@NtiDigitalBsiErrorEvent_ErrorValue_Ongoing_Call"); break;
                    case ErrorTypeValues.FAILED_INBOUND_CALL: msg = Lang.GetString("@NtiDigitalBsiErrorEvent_ErrorValue_Inbound_Call"); break;
                    case ErrorTypeValues.FAILED_UNKNOWN_REASON: msg = Lang.GetString("@NtiDigitalBsiErrorEvent_ErrorValue_Unknown_Reason"); break;
                }

                return string.Format(Lang.GetString("@NtiDigitalBsiErrorEvent_Details"), RepeaterId, TimeSlot, msg);
            }
        }

        # region Serialization methods
        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint16(this.RepeaterId, os);
            // The time slot is kept in one byte, so only values 0 to 255 survive a round trip.
            os.WriteByte((byte)TimeSlot);
            os.WriteByte((byte)ErrorType);
        }

        public override void DecodeBody(Stream ios)
        {
            this.RepeaterId = ByteShift.GetUint16(ios);
            // At end of stream, ReadByte returns -1, which is stored as the time slot.
            this.TimeSlot = ios.ReadByte();
            int errVal = ios.ReadByte();
            // A stored byte of 7, or -1 at end of stream, is not declared, so ErrorType keeps its
            // prior value, FAILED_UNKNOWN_REASON for a fresh event.
            if (Enum.IsDefined(typeof(ErrorTypeValues), errVal))
            {
                this.ErrorType = (ErrorTypeValues)errVal;
            }

        }
        #endregion
    }    
}
