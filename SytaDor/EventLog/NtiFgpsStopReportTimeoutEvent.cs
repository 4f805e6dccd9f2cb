using System.IO;
using SytaDor.EventLog;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an FgpsStopReportTimeout event.
    /// </summary>
    public class NtiFgpsStopReportTimeoutEvent : NtiEvent
    {
        /// <summary>
        /// Type code that identifies this event in the log. It must stay distinct from the codes of
        /// the other events, such as 46 and 47.
        /// </summary>
        public const int EV_TYPE = 45;

        // reference to the SU id
        public int SuId { get; set; }

        // reference to the FGPS initial frame number
        public int FgpsInitialFrame { get; set; }

        // reference to the FGPS window address repeater
        public int FgpsWindowAddressRepeater { get; set; }

        // reference to the FGPS window address timeslot
        public int FgpsWindowAddressTimeslot { get; set; }

        // reference to the FGPS window address
        public int FgpsWindowAddress { get; set; }

        public NtiFgpsStopReportTimeoutEvent()
        {
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            get
            {
                // The placeholders are filled in the order SU id, initial frame, window address,
                // repeater, timeslot. This is not the order the properties are declared in, so the
                // translated string must expect this order.
                return string.Format(Translator.Lang.GetString("@NtiFgpsStopReportTimeoutEvent_Reason"), SuId.ToString(),
                                     FgpsInitialFrame.ToString(),
                                     FgpsWindowAddress.ToString(),
                                     FgpsWindowAddressRepeater.ToString(),
                                     FgpsWindowAddressTimeslot.ToString());
            }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The body is a 3-byte SU id followed by four 2-byte fields, 11 bytes in all. The
            // window address is written before its repeater and timeslot.
            Trident.ByteShift.PutUint24InBuf(SuId, os);
            Trident.ByteShift.PutUint16(FgpsInitialFrame, os);
            Trident.ByteShift.PutUint16(FgpsWindowAddress, os);
            Trident.ByteShift.PutUint16(FgpsWindowAddressRepeater, os);
            Trident.ByteShift.PutUint16(FgpsWindowAddressTimeslot, os);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            // Read in exactly the order EncodeBody writes. Moving a field on either side shifts
            // every field after it.
            SuId = Trident.ByteShift.GetUint24FromBuf(ios);
            FgpsInitialFrame = Trident.ByteShift.GetUint16(ios);
            FgpsWindowAddress = Trident.ByteShift.GetUint16(ios);
            FgpsWindowAddressRepeater = Trident.ByteShift.GetUint16(ios);
            FgpsWindowAddressTimeslot = Trident.ByteShift.GetUint16(ios);
        }

        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@NtiFgpsStopReportTimeoutEvent_Title"); }
        }
    }
}
