
/*
 * Event log entry of type 2 * 16 + 4 = 36 recording one SuId. Its body is that single value,
 * written by PutUint32 and read back by GetUint32, and Details formats it into a localized
 * template.
 */
using System.Text;
using System.IO;
using static SytaDor.Translator;
using Trident;

namespace SytaDor.EventLog
{
    public class InvalidEsnRegistration : NtiEvent
    {
        public long SuId { get; set; }

        public InvalidEsnRegistration() { }
        
        public const int EV_TYPE = (2 * 16) + 4; 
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
                return Lang.GetString("@InvalidEsnRegistration_KEY_1");
            }
        }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@InvalidEsnRegistration_KEY_2"),this.SuId);
            }

        }

        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint32(SuId, os);
        }

        public override void DecodeBody(Stream ios)
        {
            SuId = ByteShift.GetUint32(ios);
        }
    }
}
