using System;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an outbound packet data call failure.
    /// </summary>
    public class NtiRadioInitPacketDataCallFailureEvent : NtiEvent
    {
        public const int EV_TYPE = 51;

        /// <summary>
        /// Gets or sets the source ID of the packet - yes that's right, the source.
        /// </summary>
        public int SrcId { get; set; }
        
        /// <summary>
        /// Gets or sets the outbound packet call destination on the server.
        /// </summary>
        public int TgtId { get; set; }
        
        /// <summary>
        /// Gets or sets the packet data fail reason.
        /// </summary>
        public PdcOutboundEventType PdcObEvType { get; set; }

        /// <summary>
        /// Gets the unique numeric event type for this event.
        /// </summary>
        public override int EventType
        {
            get { return EV_TYPE; }
        }

        /// <summary>
        /// Gets the event title.
        /// </summary>
        public override string Title
        {
            get { return Translator.Lang.GetString("@NtiRadioInitPacketDataCallFailureEvent_Title"); }
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            // Placeholder 0 is the source id, 1 is the target id and 2 is the translated failure
            // reason.
            get { return string.Format(Translator.Lang.GetString("@NtiRadioInitPacketDataCallFailureEvent_Details"), SrcId, TgtId, PdcObEvType.Description()); }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The body is 7 bytes: a 3-byte source id, a 3-byte target id, then one reason byte.
            // Ids wider than 24 bits cannot round-trip.
            ByteShift.PutUint24InBuf(SrcId, os);
            ByteShift.PutUint24InBuf(TgtId, os);
            os.WriteByte((byte) PdcObEvType);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            SrcId = ByteShift.GetUint24FromBuf(ios);
            TgtId = ByteShift.GetUint24FromBuf(ios);

            // ReadByte returns -1 at end of stream. IsDefined rejects that value and any byte with
            // no enum member, so both decode as NoEvent rather than leaving an undefined value in
            // the property.
            var readByte = ios.ReadByte();
            if (!Enum.IsDefined(typeof(PdcOutboundEventType), readByte))
                PdcObEvType = PdcOutboundEventType.NoEvent;
            else
                PdcObEvType = (PdcOutboundEventType)readByte;
        }

        /// <summary>
        /// Members run consecutively from NoEvent = 0 to NoRfResource = 10, and the byte on the
        /// wire is this number. Inserting or reordering members changes the meaning of events
        /// already stored or sent, so new members must be appended to keep existing codes.
        /// </summary>
        public enum PdcOutboundEventType
        {
            NoEvent = 0,
            SourceUnknown,
            SourceDisabled,
            SourceUnavailable,
            SourceNotAuthorized,
            DestinationUnknown,
            DestinationUnavailable,
            DestinationDisabled,
            DestinationNotAuthorized,
            BroadcastFailed,
            NoRfResource,
        }
    }

    public static class PdcOutboundEventTypeExt
    {
        /// <summary>
        /// Starts from the Unspecified text and replaces it only for a matching case. NoEvent has
        /// no case, so it is shown as Unspecified, as is any value cast from outside the enum.
        /// </summary>
        public static string Description(this NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType evType)
        {
            var retString = Translator.Lang.GetString("@PdcOutboundEventType_Unspecified");
            switch (evType)
            {
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.SourceUnknown:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_SourceUnknown");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.SourceDisabled:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_SourceDisabled");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.SourceUnavailable:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_SourceUnavailable");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.SourceNotAuthorized:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_SourceNotAuthorized");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.DestinationUnknown:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_DestinationUnknown");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.DestinationUnavailable:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_DestinationUnavailable");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.DestinationDisabled:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_DestinationDisabled");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.DestinationNotAuthorized:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_DestinationNotAuthorized");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.BroadcastFailed:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_BroadcastFailed");
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.PdcOutboundEventType.NoRfResource:
                    retString = Translator.Lang.GetString("@PdcOutboundEventType_NoRfResource");
                    break;
            }

            return retString;
        }
    }
}
