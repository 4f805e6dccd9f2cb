/*
 * Builds a log event for a site connecting or disconnecting. The body is SiteNo through
 * ByteShift.PutUint16 followed by one flag byte, and DecodeBody reads them back in that order.
 * Details picks a translated state word from IsConnected and passes it with the site number to a
 * translated message.
 */
using System.Text;
using System.IO;
using Trident;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiSiteConnectEvent : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 3;
        #endregion

        #region "methods"
        //--------- methods ----------------------
        public NtiSiteConnectEvent()
        {
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------

        public int SiteNo = 0;
        public bool IsConnected = false;

        public override string Details
        {
            get
            {
                // The chosen state word is format argument 0 and SiteNo is argument 1.
                return string.Format(Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_1"),
                    this.IsConnected ? Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_2") : Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_3"),
                    this.SiteNo);
            }
        }

        #endregion

        #region DETAILS
        #endregion DETAILS
        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // The site number is written before the flag; swapping these two lines without
            // changing DecodeBody would misread both fields.
            ByteShift.PutUint16(this.SiteNo, os);
            os.WriteByte((byte)(this.IsConnected ? 1 : 0));
        }

        public override void DecodeBody(Stream ios)
        {
            this.SiteNo = ByteShift.GetUint16(ios);
            // Any non-zero byte, including -1 from an exhausted stream, reads as connected.
            this.IsConnected = (ios.ReadByte() == 0) ? false : true;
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
                return Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_4");
            }
        }
    }
}
