using System;
using System.IO;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents a text messaging error event on a particular site.
    /// </summary>
    public class NtiTmsErrorEvent : NtiEvent
    {
        public const int EV_TYPE = 50;

        public NtiTmsErrorEvent()
        {
        }

        /// <summary>
        /// Gets or sets which radio caused the event.
        /// </summary>
        public int SuId { get; set; }

        public TmsErrorReason reason;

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
            get { return Translator.Lang.GetString("@NtiTmsErrorEvent_Title"); }
        }

        /// <summary>
        /// Gets the detailed description of the event.
        /// </summary>
        public override string Details
        {
            // Placeholder 0 is the SU id and placeholder 1 is the translated reason.
            get { return string.Format(Translator.Lang.GetString("@NtiTmsErrorEvent_Reason"), SuId.ToString(), reason.Description()); }
        }

        /// <summary>
        /// Write out the body of the event into the output stream.
        /// </summary>
        /// <param name="os">The output stream.</param>
        public override void EncodeBody(Stream os)
        {
            // The body is 4 bytes: the reason byte, then a 3-byte SU id.
            os.WriteByte((byte)reason);
            Trident.ByteShift.PutUint24InBuf(SuId, os);
        }

        /// <summary>
        /// Read the event from the input input stream.
        /// </summary>
        /// <param name="ios">The input stream.</param>
        public override void DecodeBody(Stream ios)
        {
            // -1 at end of stream, or a byte with no enum member, decodes as Unknown, so reason
            // always holds a defined value.
            var readResult = ios.ReadByte();
            if (!Enum.IsDefined(typeof (TmsErrorReason), readResult))
                reason = TmsErrorReason.Unknown;
            else
                reason = (TmsErrorReason) readResult;

            SuId = Trident.ByteShift.GetUint24FromBuf(ios);
        }
    }

    public static class TmsErrorReasonExtension
    {
        /// <summary>
        /// The initial value and the default case both give the Unknown text, so every value,
        /// defined or not, maps to non-empty text.
        /// </summary>
        public static string Description(this TmsErrorReason tmsErrorReason)
        {
            var retValue = Translator.Lang.GetString("@NtiTmsErrorReason_Unknown");
            switch (tmsErrorReason)
            {
                case TmsErrorReason.InvalidId:
                    retValue = Translator.Lang.GetString("@NtiTmsErrorReason_InvalidId");
                    break;
                case TmsErrorReason.MailboxFull:
                    retValue = Translator.Lang.GetString("@NtiTmsErrorReason_MailboxFull");
                    break;
                case TmsErrorReason.TimeOut:
                    retValue = Translator.Lang.GetString("@NtiTmsErrorReason_TimeOut");
                    break;
                case TmsErrorReason.InsufficientPrivs:
                    retValue = Translator.Lang.GetString("@NtiTmsErrorReason_InsufficientPrivs");
                    break;
                default:
                    retValue = Translator.Lang.GetString("@NtiTmsErrorReason_Unknown");
                    break;
            }

            return retValue;
        }
    }
}
