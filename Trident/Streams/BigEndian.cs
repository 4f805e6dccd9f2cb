using System;
using System.Text;

namespace Trident.Streams
{
	#region BigEndian class
	/// <summary>
	/// These helpers convert between big-endian byte order and BitConverter's machine order by
	/// reversing bytes. This assumes a little-endian host. The length parameter on the public
	/// methods is ignored; the width comes from the type.
	/// </summary>
	class BigEndian
	{
		/// <summary>Reads a ushort, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static UInt16 ReadUint16(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToUInt16(BigEndian.readBigEndianBytes(inBytes, start, 2), 0);
		}

		/// <summary>Reads a short, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static Int16 ReadInt16(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToInt16(readBigEndianBytes(inBytes, start, 2), 0);
		}

		/// <summary>Reads a uint, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static UInt32 ReadUint32(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToUInt32(readBigEndianBytes(inBytes, start, 4), 0);
		}

		/// <summary>Reads an int, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static Int32 ReadInt32(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToInt32(readBigEndianBytes(inBytes, start, 4), 0);
		}
		/// <summary>Reads a ulong, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static UInt64 ReadUint64(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToUInt64(readBigEndianBytes(inBytes, start, 8), 0);
		}

		/// <summary>Reads a long, in big endian manner, from the input buffer.</summary>
		/// <param name="inBytes">Array to read from.</param>
		/// <param name="start">Starting offset (where to read the first byte).</param>
		/// <param name="length">Array length.</param>
		/// <returns>The converted value.</returns>
		public static Int64 ReadInt64(byte[] inBytes, int start, int length)
		{
			return BitConverter.ToInt64(readBigEndianBytes(inBytes, start, 8), 0);
		}

        public static void Write(byte[] dest, int start, int length, UInt16 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		public static void Write(byte[] dest, int start, int length, Int16 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		public static void Write(byte[] dest, int start, int length, Int32 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		public static void Write(byte[] dest, int start, int length, UInt32 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		public static void Write(byte[] dest, int start, int length, Int64 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		public static void Write(byte[] dest, int start, int length, UInt64 source)
		{
			byte[] bsource = BitConverter.GetBytes(source);
			writeBigEndianBytes(dest, start, bsource);
		}

		private static byte[] readBigEndianBytes(byte[] inBytes, int start, int length)
		{
			byte[] retVal = new byte[length];
			for (int i = (length - 1); i >= 0; i--)
			{
				// The bytes are copied in reverse. Example: for length 2 at start 0, inBytes
				// {0x12, 0x34} becomes {0x34, 0x12}, which ToUInt16 reads as 0x1234 on
				// little-endian. There is no bounds check, so too short a buffer throws
				// IndexOutOfRangeException.
				retVal[i] = inBytes[start + (length - i) - 1];
			}
			return retVal;
		}

        private static void writeBigEndianBytes(byte[] dest, int start, byte[] source)
        {
            // The write is rejected when the value's bytes would run past the end of dest.
            if ((source.Length) <= (dest.Length - start))
            {
                for (int i = (source.Length - 1); i >= 0; i--)
                {
                    // Index i goes to start + (n - 1 - i), so the least significant byte lands
                    // last.
                    dest[start + (source.Length - i) - 1] = source[i];
                }
            }
            else
            {
                throw new Exception("CalvoTor.Streams.BigEndian:  Tried to write beyond the end of the provided array.");
            }
        }
        public static void WriteBigEndianBytes(byte[] source, int start, int length, byte[] dest, int destStart = 0)
        {
            // Bytes source[start..length-1] are written reversed to dest starting at destStart.
            // Here length is an exclusive end index in source, not a count.
            for (int i = (length - 1); i >= start; i--)
            {
                dest[destStart + (length - i) - 1] = source[i];
            }
        }
	}
	#endregion
}
