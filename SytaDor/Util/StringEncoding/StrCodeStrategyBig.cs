using System.IO;

namespace SytaDor.Util.StringEncoding {
    /**
     * This class provides the big string encoding and decoding                                       
     */ 
    public class StrCodeStrategyBig : IStrCodeStrategy {
        private IStrCodeStrategy baseStrategy;

        public StrCodeStrategyBig(IStrCodeStrategy baseStrategy) {
            this.baseStrategy = baseStrategy;
        }

        /**
         * 
         * @Override
         * @input a string 
         * @return a byte encode by the base strategy with 2 bytes length head
         * 
         */
        public byte[] Encode(string input) {
            MemoryStream outStream = new MemoryStream();
            byte[] bytes = baseStrategy.Encode(input);
            // The prefix is the encoded byte count, not the character count. For example, "héllo"
            // in UTF-8 is 6 bytes, so the prefix is 6.
            Trident.ByteShift.PutUint16(bytes.Length, outStream);
            outStream.Write(bytes, 0, bytes.Length);
            return outStream.ToArray();
        }

        /**
         * @Override
         * @input the memory stream instance
         * @return a string decoded by the base strategy
         */
        public string Decode(Stream ins) {
            int len = Trident.ByteShift.GetUint16(ins);
            byte[] buffer = new byte[len];
            // Exactly len bytes are copied into their own stream, so the base decoder, which reads
            // to the end, cannot consume bytes that follow.
            Trident.ByteShift.ReadFully(ins, buffer);
            return baseStrategy.Decode(new MemoryStream(buffer));
        }

        public override string ToString() {
            return string.Format("BIG {0}", baseStrategy);
        }

    }
}
