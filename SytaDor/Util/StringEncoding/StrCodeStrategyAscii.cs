using System.Text;

namespace SytaDor.Util.StringEncoding {

    /**
     * It inherites the StrCodeStrategyCharset
     * Encoding with ASCII chartset
     */
    public class StrCodeStrategyAscii : StrCodeStrategyCharset {
        /** return the encoding ASCII **/
        private readonly Encoding encoder = Encoding.ASCII;
        /// <summary>
        /// Encoding.ASCII replaces characters outside the 7-bit range with '?' when encoding.
        /// </summary>
        public override Encoding Encoder { get { return encoder; } }
        
        public override string ToString() {
            return "ASCII";
        }
    }
}
