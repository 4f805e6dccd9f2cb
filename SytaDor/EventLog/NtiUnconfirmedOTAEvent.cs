/*
 * Builds a log event about an unconfirmed over-the-air operation, holding a result flag and
 * free-text remarks. The body is one flag byte followed by the remarks string, and Details
 * combines a translated result word with the remarks.
 */
using System.Text;
using System.IO;
using SytaDor.Util;



using Trident;
namespace SytaDor.EventLog
{
    public class NtiUnconfirmedOTAEvent : NtiEvent
    {
        #region "abstract implementation"
        //-------------- abstract implementation ---------------
        public const int EV_TYPE = 22;

        #endregion

        #region "methods"
        //------------------------ methods -----------------
        public NtiUnconfirmedOTAEvent()
        {
        }

        #endregion

        #region "properties"
        //----------------------- properties -----------------------
        public bool result = false;
        public string remarks = string.Empty;

        public override string Details
        {
            get
            {
                StringBuilder str = new StringBuilder();
                str.Append(this.result ? Translator.Lang.GetString("@NtiUnconfirmedOTAEvent_KEY_1") : Translator.Lang.GetString("@NtiUnconfirmedOTAEvent_KEY_2"));
                // Remarks are appended after ", " only when non-empty, so result true with remarks
                // "retry" gives the KEY_1 text followed by ", retry", while empty remarks leave
                // the result word alone.
                if (this.remarks.Length > 0)
                {
                    str.Append(", ");
                    str.Append(this.remarks);
                }
                return str.ToString();
            }
        }

        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }
        #endregion

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // The flag byte comes first and the string second, and DecodeBody must keep this
            // order.
            os.WriteByte((byte)(this.result ? 1 : 0));
            StringByteShift.PutString(this.remarks, os);
        }

        public override void DecodeBody(Stream ios)
        {
            // Any non-zero byte, including -1 at end of stream, gives a true result.
            this.result = (ios.ReadByte() == 0) ? false : true;
            this.remarks = StringByteShift.GetString(ios);
        }
        #endregion REMOTE

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiUnconfirmedOTAEvent_KEY_3");
            }
        }
    }
}
