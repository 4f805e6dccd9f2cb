/*
 * Builds a system health log event from two enum values, an event kind and a diagnostic test type,
 * each stored as one byte. Decoding keeps a byte only if it names a defined member and otherwise
 * falls back to Unset. Details joins the two translated descriptions.
 */
using System.Text;
using System.IO;
using SytaDor.Util.ComEnum;

namespace SytaDor.EventLog
{
    public class SystemHealthEvent : NtiEvent
    {
        public const int EV_TYPE = 34;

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
                return Translator.Lang.GetString("@SystemHealthEvent_Title");
            }
        }

        public override string Details
        {
            get
            {
                StringBuilder str = new StringBuilder();
                // The two descriptions are concatenated with no separator between them.
                str.Append(this.sheType.Description());
                str.Append(this.testType.Description());
                return str.ToString();
            }
        }

        public override void EncodeBody(Stream os)
        {
            os.WriteByte((byte)this.sheType);
            os.WriteByte((byte)this.testType);
        }

        public override void DecodeBody(Stream ios)
        {
            int readChar = ios.ReadByte();
            // Enum.IsDefined rejects undefined bytes and also the -1 of an exhausted stream,
            // unless -1 is itself a member.
            if (System.Enum.IsDefined(typeof(SystemHealthEventType), readChar))
            {
                this.sheType = (SystemHealthEventType)readChar;
            }
            else
            {
                this.sheType = SystemHealthEventType.Unset;
            }

            int readType = ios.ReadByte();
            if (System.Enum.IsDefined(typeof(DiagTestType), readType))
            {
                this.testType = (DiagTestType)readType;
            }
            else
            {
                this.testType = DiagTestType.Unset;
            }
        }

        private SystemHealthEventType sheType = SystemHealthEventType.Unset;
        /// <summary>
        /// A new event starts with DiskSpaceTest as its test type, while a failed decode sets Unset
        /// instead.
        /// </summary>
        private DiagTestType testType = DiagTestType.DiskSpaceTest;
    }
}
