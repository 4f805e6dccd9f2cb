/*
 * Records an LRRP error reported for a subscriber unit and turns it into localized title and
 * detail text. The event carries the unit's SU id and a one-byte reason code. EncodeBody writes
 * the reason byte, then the SU id through the Uint24 helper, and DecodeBody must read them back in
 * that same order. Details passes the reason through the Description extension below, which maps
 * each listed reason to a localized string and falls back to the unknown text for anything else.
 */
using System.IO;
using SytaDor.EventLog;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents an LRRP status error received from a site controller.
    /// </summary>
    public class NtiLrrpErrorEvent : NtiEvent
    {
        public const int EV_TYPE = 47;

        public NtiLrrpErrorEvent()
        {
        }

        // reference to the SU id
        public int SuId { get; set; }

        // reference to the reason
        public LrrpErrorReason reason;

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            // Format arguments are the SU id as text, then the localized reason description, so
            // the format string's placeholders 0 and 1 must follow that order.
            get { return string.Format(Translator.Lang.GetString("@NtiLrrpConfigurationErrorEvent_Reason"), SuId.ToString(), reason.Description()); }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The reason goes first as a single byte, so only enum values 0 to 255 survive the
            // round trip unchanged; the SU id follows it.
            os.WriteByte((byte)reason);
            Trident.ByteShift.PutUint24InBuf(SuId, os);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            // ReadByte returns -1 at end of stream, and that case becomes Unknown. Any other byte
            // is cast straight to the enum without checking that it is defined, so an unlisted
            // code is kept as is and later gets the unknown text from Description's default
            // branch.
            int nextReason = ios.ReadByte();
            if (nextReason > -1)
                reason = (LrrpErrorReason)nextReason;
            else
                reason = LrrpErrorReason.Unknown;

            // Read after the reason byte to mirror the order in which EncodeBody writes the
            // fields.
            SuId = Trident.ByteShift.GetUint24FromBuf(ios);
        }

        /// <summary>
        /// Gets the unique numeric event type.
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
            get { return Translator.Lang.GetString("@NtiLrrpConfigurationErrorEvent_Title"); }
        }
    }

    #region LrrpErrorReason

    /// <summary>
    /// Maps LrrpErrorReason values to localized display strings; the Details property above calls
    /// it.
    /// </summary>
    public static class LrrpErrorReasonExtension
    {
        public static string Description(this LrrpErrorReason lrrpErrorReason)
        {
            // Every path through the switch assigns retVal, including the default, so this empty
            // initial value is never returned.
            string retVal = string.Empty;
            switch (lrrpErrorReason)
            {
                case LrrpErrorReason.GpsCapableNotEnabled:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_GpsCapableNotEnabled");
                    break;
                case LrrpErrorReason.IndoorLocationCapableNotEnabled:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_IndoorLocationCapableNotEnabled");
                    break;
                case LrrpErrorReason.RadioNotIndoorLocationCapable:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_RadioNotIndoorLocationCapable");
                    break;
                case LrrpErrorReason.InvalidId:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_InvalidId");
                    break;
                case LrrpErrorReason.RadioNotRegistered:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_RadioNotRegistered");
                    break;
                case LrrpErrorReason.DuplicateRequestId:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_DuplicateRequestId");
                    break;
                case LrrpErrorReason.RadioNoRespond:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_RadioNoRespond");
                    break;
                case LrrpErrorReason.NoSuchRequest:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_NoSuchRequest");
                    break;
                case LrrpErrorReason.ProtocolElementValueOutOfRange:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_ProtocolElementValueOutOfRange");
                    break;
                case LrrpErrorReason.BeaconAndBeaconOnly:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_BeaconAndBeaconOnly");
                    break;
                // Covers LrrpErrorReason.Unknown, which has no case of its own, and any other code
                // not listed above.
                default:
                    retVal = Translator.Lang.GetString("@NtiLrrpConfigurationErrorReason_Unknown");
                    break;
            }

            return retVal;
        }
    }

    #endregion
}
