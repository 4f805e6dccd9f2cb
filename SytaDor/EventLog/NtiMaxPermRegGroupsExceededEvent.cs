/*
 * Carries a site id and a count and renders them through localized title and body strings.
 * EncodeBody writes both as Uint16 fields with the site id first, and DecodeBody must read them in
 * that order. Details inserts them as format arguments 0 and 1.
 */
namespace SytaDor.EventLog
{
    public class NtiMaxPermRegGroupsExceededEvent : NtiEvent
    {
        public const int EV_TYPE = 66;

        public int SiteId;
        public int Count;

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Translator.Lang.GetString("@NtiMaxPermRegGroupsExceededEvent_Title"); } }

        public override string Details { get { return string.Format(Translator.Lang.GetString("@NtiMaxPermRegGroupsExceededEvent_Body"), SiteId, Count); } }

        public override void EncodeBody(System.IO.Stream os)
        {
            Trident.ByteShift.PutUint16(SiteId, os);
            Trident.ByteShift.PutUint16(Count, os);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            SiteId = Trident.ByteShift.GetUint16(ios);
            Count = Trident.ByteShift.GetUint16(ios);
        }
    }
}
