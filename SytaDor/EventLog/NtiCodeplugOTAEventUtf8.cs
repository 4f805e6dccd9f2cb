/*
 * Logs the outcome of an over-the-air codeplug operation, but replaces the older event's free-text
 * remarks with a one-byte OtaEventRemarksEnum code. The body is a 24-bit SuId, a success byte and
 * the remarks code. Details joins the label and id, the result text and the remarks description
 * with "|" separators. For example, SuId 1234 with success gives the label, "1234|", the success
 * text, "|" and the description.
 */
using System;
using System.IO;
using System.Text;
using SytaDor.Util;
using Trident;

namespace SytaDor.EventLog {
    public class NtiCodeplugOTAEventUtf8 : NtiEvent {
        public const int EV_TYPE = 32;

        public int SuId { get; set; }

        public bool Result { get; set; }

        public OtaEventRemarksEnum Remarks { get; set; }

        public NtiCodeplugOTAEventUtf8() { }

        public override string Details {
            get {
                var sb = new StringBuilder();
                sb.Append(Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_1"));
                sb.Append(SuId);
                sb.Append("|");
                sb.Append(Result
                    ? Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_2")
                    : Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_3"));
                sb.Append("|");
                sb.Append(OtaEventRemarksEnumExtension.Description(Remarks));
                return sb.ToString();
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiCodeplugOTAEvent_KEY_4"); }
        }


        public override void EncodeBody(Stream os) {
            ByteShift.PutUint24InBuf(SuId, os);
            os.WriteByte(Result ? (byte) 1 : (byte) 0);
            // Remarks is cast to one byte, so only codes 0 to 255 can be carried.
            os.WriteByte((byte) Remarks);
        }

        public override void DecodeBody(Stream ios) {
            SuId = ByteShift.GetUint24FromBuf(ios);
            Result = (ios.ReadByte() != 0);

            var temp = ios.ReadByte();
            // A code outside OtaEventRemarksEnum is replaced by Unknown, so the stored value is
            // always a named member.
            if (Enum.IsDefined(typeof (OtaEventRemarksEnum), temp)) {
                Remarks = (OtaEventRemarksEnum) temp;
            }
            else {
                Remarks = OtaEventRemarksEnum.Unknown;
            }
        }
    }
}
