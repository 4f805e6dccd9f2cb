/*
 * Builds a repeater alarm log event carrying the repeater id, an on/off flag and an alarm code.
 * The body is the id through ByteShift.PutUint32, then one byte each for the flag and the alarm
 * code, read back in the same order.
 */
using System.IO;
using System.Text;
using Trident;

namespace SytaDor.EventLog
{
    public class NtiRptrAlrmEvent : NtiEvent
    {
        #region abstract implementation
        //---------------------- abstract implementation ------------
        public const int EV_TYPE = 12;
        #endregion

        #region methods
        //---------------------- methods ----------------------------

        public NtiRptrAlrmEvent()
        {
        }
        #endregion

        #region properties
        //---------------------- properties -------------------------

        public long RepeaterId = 0;
        public bool IsOn = false;
        public int AlarmType = 0;

        public override string Details
        {
            get
            {
                // The alarm code appears twice, as two-digit upper-case hex from "X2" (10 becomes
                // "0A") and as text from RepeaterAlarmExtension, and IsOn is passed as its .NET
                // string "True" or "False" for translation.
                return string.Format(
                    Translator.Lang.GetString("@NtiRptrAlrmEvent_KEY_1"),
                    this.RepeaterId,
                    Translator.Lang.GetDotNetGeneratedString(this.IsOn.ToString()),
                    this.AlarmType.ToString("X2"),
                    AlertsAlarms.RepeaterAlarmExtension.Description(this.AlarmType)
                );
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
            ByteShift.PutUint32(this.RepeaterId, os);
            os.WriteByte((byte)(this.IsOn ? 1 : 0));
            os.WriteByte((byte)(this.AlarmType));
        }

        public override void DecodeBody(Stream ios)
        {
            this.RepeaterId = ByteShift.GetUint32(ios);
            // Any non-zero byte, including -1 at end of stream, sets IsOn to true.
            this.IsOn = (ios.ReadByte() == 0) ? false : true;
            // At end of stream AlarmType becomes -1, which "X2" then formats as FFFFFFFF.
            this.AlarmType = ios.ReadByte();
        }
        #endregion REMOTE

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiRptrAlrmEvent_KEY_2");
            }
        }
    }
}
