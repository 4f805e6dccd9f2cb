/*
 * Models the logged failure of a radio-initiated generic data call as an NtiEvent with a fixed
 * event type, and renders localized title and detail text for it. The body holds a source id and a
 * target id, each written and read by the ByteShift 24-bit helpers, then one failure-code byte,
 * and EncodeBody and DecodeBody walk these in the same order. DecodeBody maps any code byte that
 * isn't a defined GdcOutboundEventType to NoEvent. The Description extension in
 * GdcOutboundEventTypeExt turns NoEvent, or any value without a case, into the Unspecified text
 * that Details shows.
 */
using System.IO;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiRadioInitGenericDataCallFailureEvent : NtiEvent
    {
        /// <summary>
        /// Members take implicit values 0 through 10 in declaration order, and those numbers are
        /// the byte that EncodeBody writes and DecodeBody checks, so inserting or reordering
        /// members changes how stored events decode.
        /// </summary>
        public enum GdcOutboundEventType
        {
            NoEvent = 0, ///< user never finished the send
            SourceUnknown, ///< source uniqueId not found in XNL Connection Mgr DB
            SourceDisabled, ///< source disabled in XNL Connection Mgr DB
            SourceUnavailable, ///< source unavailable in XNL Connection Mgr DB
            SourceNotAuthorized, ///< source not authorized in XNL Connection Mgr DB
            DestinationUnknown, ///< destination uniqueId not found in XNL Connection Mgr DB
            DestinationUnavailable, ///< destination not registered or idle in XNL Connection Mgr DB
            DestinationDisabled,///< destination disabled in XNL Connection Mgr DB
            DestinationNotAuthorized, ///< destination not authorized in XNL Connection Mgr DB
            BroadcastFailed,///< broadcast failed all retry attempts
            NoRfResource, ///< RF PAMD data packet resource not allocated
        }
        /// <summary>
        /// Holds NoEvent, value 0, until DecodeBody or a caller sets it.
        /// </summary>
        public GdcOutboundEventType GdcObEvType { get; set; }
        public int SrcId { get; set; }
        public int TgtId { get; set; }

        public const int EV_TYPE = 43; // X010.14

        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiRadioInitGenDataCallFailureEvent_Title");
            }
        }

        public override string Details
        {
            // Format arguments are positional: {0} is SrcId, {1} is TgtId and {2} is the
            // translated failure text, so the localized template must use those indexes.
            get { return string.Format(Translator.Lang.GetString("@NtiRadioInitGenDataCallFailureEvent_Details"), SrcId, TgtId, GdcObEvType.Description()); }
        }

        /// Body Encode/Decode
        public override void EncodeBody(Stream os)
        {
            // The write order here must match the read order in DecodeBody exactly: source id,
            // target id, then the failure code, because the body carries no tags to tell fields
            // apart.
            Trident.ByteShift.PutUint24InBuf(SrcId, os);
            Trident.ByteShift.PutUint24InBuf(TgtId, os);
            // A single byte is enough because the largest member, NoRfResource, is 10.
            os.WriteByte((byte)GdcObEvType);
        }

        public override void DecodeBody(Stream ios)
        {
            SrcId = Trident.ByteShift.GetUint24FromBuf(ios);
            TgtId = Trident.ByteShift.GetUint24FromBuf(ios);
            // ReadByte returns -1 at end of stream, and IsDefined rejects -1, so a truncated body
            // leaves NoEvent instead of an invalid cast value.
            int failureType = ios.ReadByte();
            if (System.Enum.IsDefined(typeof(GdcOutboundEventType), failureType))
            {
                GdcObEvType = (GdcOutboundEventType)failureType;
            }
            else
            {
                GdcObEvType = GdcOutboundEventType.NoEvent;
            }
        }
    }

    public static class GdcOutboundEventTypeExt
    {
        /// <summary>
        /// NoEvent and any number that is not a named member, for example one assigned straight to
        /// the property, have no case and keep the Unspecified text set before the switch.
        /// </summary>
        public static string Description(this NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType evType)
        {
            string desc = Translator.Lang.GetString("@GdcOutboundEventType_Unspecified");
            switch (evType)
            {
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.SourceUnknown:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_SourceUnknown");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.SourceDisabled:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_SourceDisabled");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.SourceUnavailable:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_SourceUnavailable");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.SourceNotAuthorized:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_SourceNotAuthorized");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.DestinationUnknown:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_DestinationUnknown");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.DestinationUnavailable:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_DestinationUnavailable");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.DestinationDisabled:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_DestinationDisabled");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.DestinationNotAuthorized:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_DestinationNotAuthorized");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.BroadcastFailed:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_BroadcastFailed");
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.GdcOutboundEventType.NoRfResource:
                    desc = Translator.Lang.GetString("@GdcOutboundEventType_NoRfResource");
                    break;
            };

            return desc;
        }
    }
}
