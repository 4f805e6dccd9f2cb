/*
 * Event log entry of type 2 * 16 + 7 = 39 with two counts, SuCount then GroupCount. Each is
 * written by PutUint16 and read back in the same order, and Details formats both into a localized
 * template.
 */
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiAuhuOverflowEvent : NtiEvent
    {
        public const int EV_TYPE = (2 * 16 + 7);

        public NtiAuhuOverflowEvent() { }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiAuhuOverflowEvent.Title"); } }

        public int SuCount { get; set; }

        public int GroupCount { get; set; }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiAuhuOverflowEvent.Details"), SuCount, GroupCount);
            }
        }

        #region Binary stream methods

        /// <summary>
        /// Encodes datatype to stream.
        /// </summary>
        public override void EncodeBody(Stream os)
        {
            // The body carries no field tags, so this order must match DecodeBody.
            ByteShift.PutUint16(SuCount, os);
            ByteShift.PutUint16(GroupCount, os);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(Stream ios)
        {
            SuCount = ByteShift.GetUint16(ios);
            GroupCount = ByteShift.GetUint16(ios);
        }
        #endregion
    }    
}
