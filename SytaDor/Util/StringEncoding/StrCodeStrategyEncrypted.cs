using System.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SytaDor.Util.StringEncoding {
    /**
     * This class provides the function that encode/decode a string with MD5 hash code.
     */
    public class StrCodeStrategyEncrypted : IStrCodeStrategy {
        /// <summary>
        /// Optional. Without it Encode returns null.
        /// </summary>
        private IStrCodeStrategy baseStrategy;
        private IStrCodeStrategy outCoder;

        public StrCodeStrategyEncrypted(IStrCodeStrategy outCoder) {
            this.outCoder = outCoder;
        }

        public StrCodeStrategyEncrypted(IStrCodeStrategy baseStrategy, IStrCodeStrategy outCoder) {
            this.baseStrategy = baseStrategy;
            this.outCoder = outCoder;
        }
        /**
         * @Override
         * @input is a string to be encode.
         * @return the byte array encoded by the MD5 hash algorithm with out encoder.
         */
        public byte[] Encode(string input) {
            if (baseStrategy == null) {
                return null;
            }

            byte[] inputBytes = baseStrategy.Encode(input);
            // The 16-byte MD5 of the base-encoded bytes becomes 32 uppercase hex characters, and
            // that text is what outCoder encodes.
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash) {
                sb.Append(b.ToString("X2"));
            }

            return outCoder.Encode(sb.ToString());
        }

        /**
         * @Override
         * @input take a inputstream of memory.
         * @return decode the byte array to a string with out encoder.
         */
        public string Decode(Stream ins) {
            // Returns the hex text as read. The hash cannot be turned back into the original
            // input.
            return outCoder.Decode(ins);
        }

        public override string ToString() {
            return string.Format("{0} ENCRYPTED {1}", baseStrategy, outCoder);
        }
    }
}
