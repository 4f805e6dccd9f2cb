using System.IO;

namespace SytaDor.Util.StringEncoding {
    /**
     *  This class provide the functions that encode/decode the string with 1 byte length head.
     */
    public class StrCodeStrategySmall : IStrCodeStrategy {

        private IStrCodeStrategy baseStrategy;

        public StrCodeStrategySmall(IStrCodeStrategy baseStrategy) {
            this.baseStrategy = baseStrategy;
        }

        /**
         * @Override
         * @input a string 
         * @return a byte encode by the base strategy with 1 byte length head
         * 
         */
        public byte[] Encode(string input) {
            MemoryStream outStream = new MemoryStream();
            byte[] bytes = baseStrategy.Encode(input);
            // The byte count is cast to one byte, so the prefix can only hold 0 to 255. The
            // encoded input must fit within that.
            outStream.WriteByte((byte)bytes.Length);
            outStream.Write(bytes, 0, bytes.Length); 
            return outStream.ToArray();
        }

        /**
         * @Override
         * @input the memory stream instance
         * @return a string decoded by the base strategy
         */
        public string Decode(Stream ins) {
            int len = ins.ReadByte();
            byte[] buffer = new byte[len];
            // Exactly len bytes are copied into their own stream, so the base decoder, which reads
            // to the end, stops at this string.
            Trident.ByteShift.ReadFully(ins, buffer);
            return baseStrategy.Decode(new MemoryStream(buffer));
        }

        public override string ToString() {
            return string.Format("SMALL {0}", baseStrategy);
        }
    }
}
