/*
 * Logs a boot with a packed 64-bit version number. The number travels as an unsigned 64-bit value
 * and is split into five numeric parts only when Details is read.
 */
using System.IO;

namespace SytaDor.EventLog {
    public class NtiBootEvent : NtiEvent {
        public const int EV_TYPE = 4;
        public long Version;

        public override string Details {
            get
            {
                // Major is every bit from 40 up. Minor, rel and qpr are one byte each at bits 32,
                // 24 and 16, and bld is the low 16 bits. For example, 0x0000020304050006 gives 2,
                // 3, 4, 5 and build 6.
                var major = (int) (Version >> 40);
                var minor = (int) ((Version >> 32) & 0xFF);
                var rel = (int) ((Version >> 24) & 0xFF);
                var qpr = (int) ((Version >> 16) & 0xFF);
                var bld = (int) (Version & 0xFFFF);
                return string.Format(Translator.Lang.GetString("@NtiBootEvent_KEY_1"), major, minor, rel, qpr, bld);
            }
        }

        public override void EncodeBody(Stream os) {
            Trident.ByteShift.PutUint64((ulong) Version, os);
        }

        public override void DecodeBody(Stream ios) {
            Version = (long) Trident.ByteShift.GetUint64(ios);
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@NtiBootEvent_KEY_2"); }
        }
    }
}
