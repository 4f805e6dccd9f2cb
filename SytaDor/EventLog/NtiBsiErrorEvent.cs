/*
 * Logs an error for a repeater number, with two body layouts. EncodeBody always writes the newer
 * layout: a 0xFF marker byte, a version byte, a 16-bit RepeaterNo and an error-code byte.
 * DecodeBody also accepts an older body that holds just the 16-bit RepeaterNo. Version decides
 * both how much DecodeBody reads and whether Details adds error-code text.
 */
using System;
using System.IO;
using System.Text;
using Trident;

namespace SytaDor.EventLog {
    public class NtiBsiErrorEvent : NtiEvent {
        public const int EV_TYPE = 9;
        public const int MAGIC_NUMBER = 0xFF;

        public enum ErrorTypeValues {
            UNSET = -1,
            CWID_FAIL_NO_STRING = 0,
            MAX_NAC_COUNT_REACHED = 1,
            NOT_CONFIG_FOR_DIGITAL_OR_ANALOG_BSI = 2
        } ;

        /// <summary>
        /// Version stays 0 for an older-layout body, and Details then leaves out the error text.
        /// ErrorCode stays UNSET unless a defined code is read.
        /// </summary>
        public int RepeaterNo = 0;
        public int Version = 0;
        public ErrorTypeValues ErrorCode = ErrorTypeValues.UNSET;

        public NtiBsiErrorEvent() { }

        public override void EncodeBody(Stream os) {
            os.WriteByte(MAGIC_NUMBER);
            // Version is written as given, so it must be 1 or more for DecodeBody to read
            // RepeaterNo and the error code back.
            os.WriteByte((byte) Version);
            ByteShift.PutUint16(RepeaterNo, os);
            // UNSET (-1) is written as byte 255. On decode, 255 is not a defined value, so a fresh
            // instance keeps its initial UNSET.
            os.WriteByte((byte) ErrorCode);
        }

        /// <summary>
        /// If byte #1 = MAGIC_NUMBER then the body uses the extensible layout:
        ///  byte #2 holds the version, bytes #3 and #4 hold RepeaterNo
        ///  and byte #5 holds the error code.
        /// If byte #1 != MAGIC_NUMBER then the body uses the older layout
        ///  that stores RepeaterNo in bytes #1 and #2.
        /// </summary>
        public override void DecodeBody(Stream ios) {
            int temp = ios.ReadByte();

            if (temp == MAGIC_NUMBER) {
                Version = ios.ReadByte();

                // A version byte of 0 ends decoding after two bytes. A fresh instance then keeps
                // RepeaterNo 0 and ErrorCode UNSET.
                if (Version >= 1) {
                    RepeaterNo = ByteShift.GetUint16(ios);

                    temp = ios.ReadByte();

                    if (Enum.IsDefined(typeof (ErrorTypeValues), temp)) {
                        ErrorCode = (ErrorTypeValues) temp;
                    }
                }
            }
            else {
                // The first byte was already consumed when testing for the marker. It is joined
                // with the next byte in a two-byte stream and decoded with the same 16-bit reader,
                // so both layouts read RepeaterNo in the same byte order.
                var buf = new MemoryStream();
                var temp1 = ios.ReadByte();
                buf.WriteByte((byte) temp);
                buf.WriteByte((byte) temp1);
                buf.Seek(0, SeekOrigin.Begin);
                RepeaterNo = ByteShift.GetUint16(buf);
            }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiBsiErrorEvent_KEY_1"); }
        }

        public override string Details {
            get {
                var sb = new StringBuilder();

                sb.Append(Translator.Lang.GetString("@NtiBsiErrorEvent_KEY_2"));
                sb.Append(RepeaterNo);

                // Older-layout bodies and version-0 bodies show only the repeater number.
                if (Version >= 1) {
                    switch (ErrorCode) {
                        case ErrorTypeValues.CWID_FAIL_NO_STRING:
                            sb.Append(Translator.Lang.GetString("@NtiBsiErrorEvent_KEY_3"));
                            break;
                        case ErrorTypeValues.MAX_NAC_COUNT_REACHED:
                            sb.Append(Translator.Lang.GetString("@NtiBsiErrorEvent_KEY_4"));
                            break;
                        case ErrorTypeValues.NOT_CONFIG_FOR_DIGITAL_OR_ANALOG_BSI:
                            sb.Append(Translator.Lang.GetString("@NtiBsiErrorEvent_NotConfigured"));
                            break;
                        case ErrorTypeValues.UNSET:
                            sb.Append(Translator.Lang.GetString("@NtiBsiErrorEvent_KEY_5"));
                            break;
                    }
                }

                return sb.ToString();
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }
    }
}
