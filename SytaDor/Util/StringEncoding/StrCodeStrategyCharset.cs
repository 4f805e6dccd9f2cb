using System.Linq;
using System.Text;
using System.IO;

namespace SytaDor.Util.StringEncoding {
    /**
     * This is a based strategy class implement the coding and decoding function Charset
     */
    public abstract class StrCodeStrategyCharset : IStrCodeStrategy {

        /**
         * input the string input
         * return the byte encode with this Charset
         */
        public byte[] Encode(string input) {
            // Null is encoded as zero bytes rather than throwing.
            if (input == null) {
                input = string.Empty;
            }
            return Encoder.GetBytes(input);
        }

        /**
         * input the memory stream ins
         * return the string decoded with this Charset
         */
        public string Decode(Stream ins) {
            // Reads to the end of the stream. The caller must pass a stream holding only this
            // string's bytes, which the length-prefixed wrappers do.
            MemoryStream tempBuffer = new MemoryStream();
            int r;
            while ((r = ins.ReadByte()) != -1) {
                tempBuffer.WriteByte((byte)r);
            }
            return Encoder.GetString(tempBuffer.ToArray());
        }
        /**
         * return a Charset Encoding
         */
        public abstract Encoding Encoder { get; }
    }
}
