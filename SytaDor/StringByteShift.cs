namespace SytaDor
{
    using System;
    using System.Linq;
    using System.Text;
    using System.IO;
    using Trident;

    /// <summary>
    /// This class provides functions to get and set values of various number types
    /// within a byte array.
    /// </summary>
    public class StringByteShift
    {
        /// <summary>
        /// The get small string method is used to unpack an ASCII string from a stream that
        /// has a one-byte length field
        /// </summary>
        /// <param name="s">The s is a Stream that is the data.</param>
        /// <returns>A string is returned that represents the small string</returns>
        public static string GetSmallStringFromBuf(Stream s)
        {
            // ReadByte returns -1 at the end of the stream, and new byte[-1] then throws
            // OverflowException. The length is a single byte, from 0 to 255.
            int len = s.ReadByte();
            byte[] strBytes = new byte[len];
            // If the stream ends early, the trailing bytes stay zero and are decoded as NUL
            // characters.
            ByteShift.ReadFully(s, strBytes);
            return Encoding.ASCII.GetString( strBytes );
        }

        /// <summary>
        ///  The put small string in buf method puts a string value into the stream data
        /// </summary>
        /// <param name="s">The s is a string that is the new data to be put into the buffer.</param>
        /// <param name="o">The o is a Stream that is the buffer where the new data will be put.</param>
        public static void PutSmallStringInBuf(string s, Stream o)
        {
            // Characters outside ASCII are encoded as '?'. A string longer than 255 bytes has its
            // length byte truncated by the cast, so a reader takes the wrong number of bytes and
            // loses its place in the stream.
            byte[] string_bytes = Encoding.ASCII.GetBytes(s);
            o.WriteByte((byte)string_bytes.Length);
            o.Write(string_bytes, 0, string_bytes.Length);
        }
        /// <summary>
        /// This method unpacks an ASCII string from a stream that has a two-byte, 
        /// Big Endian length field.
        /// </summary>
        /// <param name="s">The s is the data.</param>
        /// <returns>A string is returned that represents the Big String.</returns>
        public static string GetBigStringFromBuf(Stream s)
        {
            // The length is a big-endian ushort, from 0 to 65535.
            int len = ByteShift.GetUShortFromBuff(s, ProcType.BigEndian);
            byte[] strBytes = new byte[len];
            ByteShift.ReadFully(s, strBytes);
            return Encoding.ASCII.GetString(strBytes);
        }

        /// <summary>
        /// This method puts a big string value into the stream data.
        /// </summary>
        /// <param name="s">The s is the new data to be put into the buffer.</param>
        /// <param name="o">The o is a Stream that is the buffer where the new data will be put.</param>
        public static void PutBigStringInBuf(string s, Stream o)
        {
            byte[] string_bytes = Encoding.ASCII.GetBytes(s);
            // Lengths above 65535 wrap in the ushort cast, which leaves the length out of step
            // with the bytes that follow it.
            ByteShift.PutUShortInBuff((ushort)string_bytes.Length, o, ProcType.BigEndian);
            o.Write(string_bytes, 0, string_bytes.Length);
        }

      /// <summary>
      /// Each byte becomes the char with that code, Latin-1 style, unlike the ASCII decoding above.
      /// At end of stream, ReadByte returns -1, which turns into the character U+FFFF.
      /// </summary>
      public static string GetString(Stream s)
      {
        StringBuilder ret_val = new StringBuilder();
        int length = s.ReadByte();
        while (length-- > 0)
        {
          ret_val.Append((char)s.ReadByte());
        }
        return ret_val.ToString();
      }

      public static void PutString(string val, Stream s)
      {
        // This writes each char's low byte only, so characters above 255 are mangled. Lengths
        // above 255 also wrap in the byte cast.
        int length = val.Length;
        s.WriteByte((byte)length);
        for (int i = 0; i < length; i++)
        {
          s.WriteByte((byte)val[i]);
        }
      }

      /// <summary>
      /// This method is used to read a number of bytes from a byte array and insert them into an 
      /// existing array starting at a given position.
      /// </summary>
      /// <param name="s">The input stream containing the new data.</param>
      /// <param name="target">The array to contain returned data.</param>
      /// <param name="start">The location to begin the insert.</param>
      /// <param name="count">The number of bytes to be copied into the target array.</param>
      /// <returns>The number of bytes actually copied.</returns>
      public static int ReadInput(Stream s, byte[] target, int start, int count)
      {
      
          // Return 0 if there is no room in the target array.
          if (target.Length == 0)
              return 0;

          // The temporary array is needed because stream.Read() treats its buffer
          // as a new blank array.
          byte[] tempArray = new byte[target.Length];
          // The bytes land at the same offset in tempArray, so start + count must not exceed
          // target.Length or Read throws.
          int bytesRead = s.Read(tempArray, start, count);

          // Return -1 to indicate we're at the end of the stream.
          if (bytesRead == 0)
              return -1;
          // Copy the bytes into the target array by adding at the start position.
          for (int i = start; i < start+bytesRead; i++)
          {
              target[i] = tempArray[i];
          }
          return bytesRead;
      }

      /// <summary>
      /// This method puts a Unicode string into the data stream with two byte length field.
      /// </summary>
      /// <param name="uniString">The Unicode string to put.</param>
      /// <param name="s">The destination data stream for the Unicode string.</param>
      public static void PutUniString(string uniString, Stream s)
      {
        byte[] byteFormUniString = Encoding.Unicode.GetBytes(uniString);
        // The length counts bytes, not characters, and is always even: UTF-16LE uses 2 bytes per
        // char.
        ByteShift.PutUint16(byteFormUniString.Length, s);
        s.Write(byteFormUniString, 0, byteFormUniString.Length);
      }

      /// <summary>
      /// This method unpacks a Unicode string from a data stream with two byte length field.
      /// </summary>
      /// <param name="s">The source data stream.</param>
      /// <returns>The unpacked Unicode string.</returns>
      public static string GetUniString(Stream s)
      {
        string uniString = "";
        int bytes = ByteShift.GetUint16(s);
        byte[] byteFormUniString = new byte[bytes];
        // If the stream ends early, the missing bytes stay zero, which decode as NUL characters.
        ByteShift.ReadFully(s, byteFormUniString);
        uniString = Encoding.Unicode.GetString(byteFormUniString);
        return uniString;
      }

      /// <summary>
      /// This checks whether a string is Unicode string.
      /// </summary>
      /// <param name="test">The string to test.</param>
      /// <returns>True if string is Unicode string, false otherwise.</returns>
      public static bool ContainsUnicode(string test)
      {
          bool isUniString = false;
          foreach (char c in test.ToCharArray())
          {
              // Any char above 255 needs more than one byte, so PutString cannot store it. For
              // example, 'é' (233) passes this check but '€' (8364) does not.
              if (c > 255)
              {
                  isUniString = true;
                  break;
              }
          }
          return isUniString;
      }

    }
}
