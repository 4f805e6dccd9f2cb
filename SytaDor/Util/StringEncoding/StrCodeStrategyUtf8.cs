using System.Text;

namespace SytaDor.Util.StringEncoding {

    /*
     * Encoding with UTF8 chartset
     */
    public class StrCodeStrategyUtf8 : StrCodeStrategyCharset {
        /** return the encoding UTF-8 **/
        private readonly Encoding encoder = Encoding.UTF8;
        /// <summary>
        /// Encoding.UTF8.GetBytes emits no byte order mark, so length prefixes count only the text
        /// bytes.
        /// </summary>
        public override Encoding Encoder { get { return encoder; } }
        
        public override string ToString() {
            return "UTF8";
        }
    }
}
