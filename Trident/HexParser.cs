using System.Collections.Generic;
using System.Text;

namespace Trident
{
    public static class HexParser
    {
        private static readonly Dictionary<char, byte> hexMap = new Dictionary<char, byte>()
            {
                { '0', 0 },
                { '1', 1 },
                { '2', 2 },
                { '3', 3 },
                { '4', 4 },
                { '5', 5 },
                { '6', 6 },
                { '7', 7 },
                { '8', 8 },
                { '9', 9 },
                { 'a', 10 },
                { 'b', 11 },
                { 'c', 12 },
                { 'd', 13 },
                { 'e', 14 },
                { 'f', 15 },
                { 'A', 10 },
                { 'B', 11 },
                { 'C', 12 },
                { 'D', 13 },
                { 'E', 14 },
                { 'F', 15 },
            };

        private static readonly List<char> reverseHexMap = new List<char>()
            {
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
            };

        /// <summary>
        /// Returns null for null, empty or whitespace input. An odd length gets a leading '0':
        /// "ABC" becomes "0ABC", giving 0x0A and 0xBC. Any character that is not a hex digit,
        /// including inner spaces, throws KeyNotFoundException.
        /// </summary>
        public static byte[] Parse(string key)
        {
            byte[] ret = null;

            if (string.IsNullOrWhiteSpace(key))
            {
                ret = null;
            }
            else
            {
                if ((key.Length & 0x01/* is odd */) == 0x01)
                {
                    key = "0" + key;
                }

                byte accumlator = 0;
                ret = new byte[(key.Length) / 2];
                for (int i = 0; i < key.Length; i++)
                {
                    char c = key[i];
                    // The accumulator is a byte, so shifting drops the previous pair's high digit.
                    // After each odd index it holds exactly that pair: for "1F", 0x01 becomes 0x10
                    // + 0x0F = 0x1F.
                    accumlator <<= 4;
                    accumlator += hexMap[c];

                    if ((i & 0x01/* is odd */) == 0x01)
                    {
                        ret[i / 2] = accumlator;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Parsed the string and returned hex padded from the front to the desired length (if required)
        /// </summary>
        /// <param name="key">String of hex - eg 100FF</param>
        /// <param name="length">Length of the Hex - eg 8</param>
        /// <returns>Byte array - eg 00010FF</returns>
        public static byte[] ParseAndPadFront(string key, int length)
        {
            if (key.Length < length)
            {
                StringBuilder output = new StringBuilder();
                while (key.Length + output.Length < length)
                {
                    output.Append('0');
                }
                output.Append(key);

                key = output.ToString();
            }

            return Parse(key);
        }

        /// <summary>
        /// Parsed the string and returned hex padded from the rear to the desired length (if required)
        /// </summary>
        /// <param name="key">String of hex - eg 100FF</param>
        /// <param name="length">Length of the Hex - eg 8</param>
        /// <returns>Byte array - eg 00010FF</returns>
        public static byte[] ParseAndPadRear(string key, int length)
        {
            if (key.Length < length)
            {
                StringBuilder output = new StringBuilder();
                output.Append(key);
                while (output.Length < length)
                {
                    output.Append('0');
                }
                key = output.ToString();
            }

            return Parse(key);
        }

        public static string Reverse(IEnumerable<byte> data)
        {
            StringBuilder sb = new StringBuilder();
            Reverse(data, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Appends two uppercase digits per byte with no separators. Parse of the output returns
        /// the same bytes.
        /// </summary>
        public static void Reverse(IEnumerable<byte> data, StringBuilder sb)
        {
            foreach (byte b in data)
            {
                byte leftSide = (byte)((byte)(b >> 4) & 0x0F);
                sb.Append(reverseHexMap[leftSide]);
                byte rightSide = (byte)(0xF & b);
                sb.Append(reverseHexMap[rightSide]);
            }
        }
    }
}
