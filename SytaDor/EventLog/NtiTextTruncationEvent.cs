/*
 * Carries a source id and a target id, each written with the Uint24 helper, source first, and read
 * back in the same order.
 */
namespace SytaDor.EventLog
{
    public class NtiTextTruncationEvent : NtiEvent
    {
        public const int EV_TYPE = 68;

        /// <summary>
        /// This is an instance field initializer, so the localized title is looked up once, when
        /// the event is constructed, and Title returns that stored string.
        /// </summary>
        public string EV_TITLE = Translator.Lang.GetString("@NtiTextTruncationEvent_Title");

        public int SrcId { get; set; }

        public int TgtId { get; set; }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return EV_TITLE; } }

        public override string Details { get { return string.Format(Translator.Lang.GetString("@NtiTextTruncationEvent_Details"), SrcId, TgtId); } }

        public override void EncodeBody(System.IO.Stream os)
        {
            Trident.ByteShift.PutUint24InBuf(SrcId, os);
            Trident.ByteShift.PutUint24InBuf(TgtId, os);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            SrcId = Trident.ByteShift.GetUint24FromBuf(ios);
            TgtId = Trident.ByteShift.GetUint24FromBuf(ios);
        }
    }
}
