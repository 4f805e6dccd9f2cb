/*
 * Builds a boot log event holding one 64-bit version number. The body is that number through
 * ByteShift.PutUint64, and Details renders it with XrtVersionParser inside a translated message.
 */
using System.Text;
using System.IO;
using Trident;
using SytaDor.Util.Xrt;

namespace SytaDor.EventLog
{
    public class XrtBootEvent : NtiEvent
    {
        #region abstract implementation
        //------- abstract implementation -------------
        public const int EV_TYPE = 4100;
        #endregion

        #region methods
        //------ methods -------------
        public XrtBootEvent()
        {
        }
        #endregion

        #region properties
        //------ properties -------------
        public long Version { get; set; }

        public override string Details
        {
            get
            {
                string detailString = "";

                // Any exception from parsing or formatting the version makes Details return an
                // empty string instead of propagating.
                try
                {
                    XrtVersionParser parser = new XrtVersionParser(Version);
                    string verStr = parser.ToString();
                    detailString = string.Format(Translator.Lang.GetString("@XrtBootEvent_KEY_1"), verStr);
                }
                catch (System.Exception)
                {
                    detailString = "";
                }

                return detailString;
            }
        }
        #endregion

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // The cast to ulong here and the cast back to long in DecodeBody mirror each other, so
            // the stored bits are what come back.
            ByteShift.PutUint64((ulong)Version, os);
        }

        public override void DecodeBody(Stream ios)
        {
            Version = (long)ByteShift.GetUint64(ios);
        }
        #endregion REMOTE

        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }

        public override string Title
        {
            get
            {
                // Unlike the other events, this title is a fixed literal and is not passed through
                // Translator.
                return "Boot";
            }
        }
    }
}
