/*
 * Static helpers that turn numbers and strings into bytes and back, reading from and writing to
 * Streams or byte arrays. Fixed-width 16-, 32- and 64-bit integers are placed high byte first for
 * ProcType.BigEndian and low byte first for any other ProcType value. The Stream overloads
 * allocate a small buffer and delegate to the byte-array overloads. Two different 7-bit
 * variable-length formats appear: WriteVariableLength and ReadVariableLength put the lowest 7-bit
 * group first, while the VlUint family puts the highest group first and builds signed, fractional
 * and opaque encodings on top of it. Strings carry a one-byte, two-byte or variable-length count,
 * Fletcher and CRC routines compute checksums over byte ranges, and all members are static with no
 * shared fields.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml.Xsl;


namespace Trident
{
    public static partial class ByteShift
    {
        // the variable length bytes store 7 bits per byte and the upper bit of a byte is
        // set if the next byte is part of the value
        public static int GetVariableStringLengthSize(string val)
        {
            // Sizes the prefix from the character count, which is the same number
            // PutVariableString passes to WriteVariableLength, so the result matches the bytes
            // that prefix occupies.
            int valLength = val.Length;
            return GetVariableStringLengthSize(valLength);
        }

        /// <summary>
        /// Counts 7-bit groups by shifting right until nothing is left. The do-while makes zero
        /// still take one byte: 0 and 127 give 1, 128 gives 2, and 16384 gives 3.
        /// </summary>
        public static int GetVariableStringLengthSize(int stringLength)
        {
            int size = 0;
            do
            {
                size++;
                stringLength >>= 7;
            } while (stringLength > 0);
            return size;
        }

        /// <summary>
        /// Emits len in 7-bit groups, lowest group first, with 0x80 set on every byte except the
        /// last. For example, 300 (0x12C) gives 0x2C|0x80 = 0xAC and then 0x02. Zero writes a
        /// single 0x00, and a full 32-bit value needs all five buffer slots.
        /// </summary>
        public static void WriteVariableLength(uint len, System.IO.Stream s)
        {
            byte[] tmpBuf = new byte[5];
            int i;
            for (i = 0; i < 5; i++)
            {
                tmpBuf[i] = (byte)(len & 0x7f);
                len >>= 7;
                // For a uint this test is true only at zero. Once no bits remain, the current byte
                // is the last one and keeps its top bit clear, so i + 1 bytes are written.
                if (len <= 0)
                {
                    break;
                }
                tmpBuf[i] |= 0x80;
            }
            s.Write(tmpBuf, 0, i + 1);
        }

        /// <summary>
        /// Inverse of WriteVariableLength: the low 7 bits of each byte are ORed in at bit 7 *
        /// curByte until a byte with a clear top bit ends the value. Bytes 0xAC, 0x02 give 0x2C |
        /// (2 &lt;&lt; 7) = 300.
        /// </summary>
        public static uint ReadVariableLength(Stream s)
        {
            bool moreBytes = true;
            int curByte = 0;
            uint tmpVal = 0;
            while (moreBytes)
            {
                uint tmpByte = ReadEncodedByte(s);
                if (curByte == 0)
                {
                    tmpVal = (tmpByte & 0x7f);
                }
                else
                {
                    tmpVal |= (uint)((tmpByte & 0x7f) << (curByte * 7));
                }
                if ((tmpByte & 0x80) == 0x80)
                {
                    curByte++;
                    // A fifth byte that still signals continuation would call for a sixth, beyond
                    // what a 32-bit value uses, so decoding stops with an exception instead of
                    // reading on.
                    if (curByte >= 5)
                    {
                        throw new InvalidDataException("Variable length value exceeds 5 bytes.");
                    }
                }
                else
                {
                    moreBytes = false;
                }
            }
            return tmpVal;
        }

        /// <summary>
        /// Turns ReadByte's -1 end marker into an EndOfStreamException, so the decoders never treat
        /// the end of data as a byte value.
        /// </summary>
        private static byte ReadEncodedByte(Stream s)
        {
            int b = s.ReadByte();
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)b;
        }

        /// <summary>
        /// Writes the character count as the prefix, then the low 8 bits of each char. Characters
        /// above U+00FF lose their upper bits. GetVariableString reads this layout back.
        /// </summary>
        public static void PutVariableString(string val, Stream s)
        {
            int valLength = val.Length;
            WriteVariableLength((uint)valLength, s);
            for (int i = 0; i < valLength; i++)
            {
                s.WriteByte((byte)val[i]);
            }
        }

        /// <summary>
        /// Reads the prefix, then copies bytes in chunks of at most 4096, each becoming one char
        /// from U+0000 to U+00FF. If the stream ends before the declared length, the loop stops and
        /// the shorter string is returned without an error.
        /// </summary>
        public static string GetVariableString(Stream s)
        {
            string tmpStr = String.Empty;
            uint strSize = ReadVariableLength(s);
            // Caps the scratch buffer at 4096 so a large declared length is not allocated in one
            // piece. A zero prefix gives an empty buffer, the loop never runs, and the result is
            // an empty string.
            byte[] tmpArr = new byte[(int)Math.Min(strSize, 4096u)];
            StringBuilder strBuild = new StringBuilder();
            long remaining = strSize;
            while (remaining > 0)
            {
                int read = s.Read(tmpArr, 0, (int)Math.Min(remaining, (long)tmpArr.Length));
                if (read <= 0)
                {
                    break;
                }
                for (int i = 0; i < read; i++)
                {
                    strBuild.Append((char)tmpArr[i]);
                }
                remaining -= read;
            }
            tmpStr = strBuild.ToString();
            return tmpStr;
        }

        public static ushort GetUShortFromBuff(System.IO.Stream ios, ProcType procType)
        {
            ushort returnVal = 0;
            byte[] buff = new byte[2];
            // Fills the buffer with a single Read call; any bytes that call does not deliver stay
            // zero in buff.
            ios.Read(buff, 0, 2);
            returnVal = GetUShortFromBuff(buff, 0, procType);
            return returnVal;
        }
        /// <summary>
        /// With BigEndian, buff[start] is the high byte; any other ProcType reads the low byte
        /// first. Bytes 0x12, 0x34 give 0x1234 for BigEndian and 0x3412 otherwise.
        /// </summary>
        public static ushort GetUShortFromBuff(byte[] buff, int start, ProcType procType)
        {
            int tmpVal1 = 0, tmpVal2 = 0;
            ushort returnVal = 0;

            if (buff.Length >= (start + 1))
            {
                if (procType == ProcType.BigEndian)
                {
                    tmpVal1 = buff[start];
                    tmpVal2 = buff[start + 1];
                }
                else
                {
                    tmpVal2 = buff[start];
                    tmpVal1 = buff[start + 1];
                }

                returnVal = (ushort)((tmpVal1 << 8) + tmpVal2);
            }
            else
            {
                throw new Exception("Buffer length cannot support ushort from index " + start + ".");
            }
            return returnVal;
        }

        public static void PutUShortInBuff(ushort val, System.IO.Stream s, ProcType procType)
        {
            byte[] buff = new byte[2];
            PutUShortInBuff(buff, 0, val, procType);
            s.Write(buff, 0, buff.Length);
        }

        /// <summary>
        /// Splits val into its high and low byte and places them by ProcType, so 0x1234 becomes
        /// 0x12, 0x34 for BigEndian and 0x34, 0x12 otherwise.
        /// </summary>
        public static void PutUShortInBuff(byte[] buff, int start, ushort val, ProcType procType)
        {
            if (buff.Length >= (start + 1))
            {
                int tmpByte1 = ((int)val & 0xff00) >> 8;
                int tmpByte2 = ((int)val & 0x00ff);
                if (procType == ProcType.BigEndian)
                {
                    buff[start] = (byte)tmpByte1;
                    buff[start + 1] = (byte)tmpByte2;
                }
                else
                {
                    buff[start] = (byte)tmpByte2;
                    buff[start + 1] = (byte)tmpByte1;
                }
            }
            else
            {
                throw new Exception("Buffer length cannot support ushort from index " + start + ".");
            }
        }

        /// <summary>
        /// Writes only the low 24 bits, high byte first, and drops anything above them: 0x010203
        /// becomes 01 02 03.
        /// </summary>
        public static void PutUint24InBuf(int val, System.IO.Stream s)
        {
            s.WriteByte((byte)((val >> 16) & 0xff));
            s.WriteByte((byte)((val >> 8) & 0xff));
            s.WriteByte((byte)(val & 0xff));
        }

        /// <summary>
        /// Reassembles three bytes in the order PutUint24InBuf writes them, high byte first.
        /// </summary>
        public static int GetUint24FromBuf(Stream s)
        {
            int ret = 0;

            ret = s.ReadByte() << 16;
            ret |= s.ReadByte() << 8;
            ret |= s.ReadByte();

            return ret;
        }
        public static uint GetUIntFromBuff(System.IO.Stream ios, ProcType procType)
        {
            uint returnVal = 0;
            byte[] buff = new byte[4];
            ios.Read(buff, 0, 4);
            returnVal = GetUIntFromBuff(buff, 0, procType);
            return returnVal;
        }

        /// <summary>
        /// Uses the same ordering rule as the 16-bit reader, spread over four bytes: 01 02 03 04
        /// gives 0x01020304 for BigEndian and 0x04030201 otherwise.
        /// </summary>
        public static uint GetUIntFromBuff(byte[] buff, int start, ProcType procType)
        {
            uint returnVal = 0;
            if (buff.Length >= (start + 3))
            {
                int tmpByte1, tmpByte2, tmpByte3, tmpByte4;
                if (procType == ProcType.BigEndian)
                {
                    tmpByte1 = buff[start];
                    tmpByte2 = buff[start + 1];
                    tmpByte3 = buff[start + 2];
                    tmpByte4 = buff[start + 3];
                }
                else
                {
                    tmpByte4 = buff[start];
                    tmpByte3 = buff[start + 1];
                    tmpByte2 = buff[start + 2];
                    tmpByte1 = buff[start + 3];
                }
                returnVal = (uint)((tmpByte1 << 24) + (tmpByte2 << 16) + (tmpByte3 << 8) + tmpByte4);
            }
            else
            {
                throw new Exception("Buffer length cannot suport uint from index " + start + ".");
            }
            return returnVal;
        }

        public static void PutUIntInBuff(uint val, System.IO.Stream s, ProcType procType)
        {
            byte[] buff = new byte[4];
            PutUIntInBuff(buff, 0, val, procType);
            s.Write(buff, 0, buff.Length);

        }
        public static void PutUIntInBuff(byte[] buff, int start, uint val, ProcType procType)
        {
            if (buff.Length >= (start + 3))
            {
                // The unchecked cast is needed because the constant 0xff000000 exceeds the int
                // range. The >> 24 is an arithmetic shift on int, so tmpByte1 can come out
                // negative, but the (byte) casts below keep only its low 8 bits.
                int tmpByte1 = ((int)val & unchecked((int)0xff000000)) >> 24;
                int tmpByte2 = ((int)val & 0x00ff0000) >> 16;
                int tmpByte3 = ((int)val & 0x0000ff00) >> 8;
                int tmpByte4 = ((int)val & 0x000000ff);
                if (procType == ProcType.BigEndian)
                {
                    buff[start] = (byte)tmpByte1;
                    buff[start + 1] = (byte)tmpByte2;
                    buff[start + 2] = (byte)tmpByte3;
                    buff[start + 3] = (byte)tmpByte4;
                }
                else
                {
                    buff[start] = (byte)tmpByte4;
                    buff[start + 1] = (byte)tmpByte3;
                    buff[start + 2] = (byte)tmpByte2;
                    buff[start + 3] = (byte)tmpByte1;
                }
            }
            else
            {
                throw new Exception("Buffer length cannot support uint from index " + start + ".");
            }
        }
        // readers and writers

        /// <summary>
        /// Reads until the buffer is full or the stream ends; bytes an early end leaves unread
        /// stay zero.
        /// </summary>
        public static void ReadFully(Stream s, byte[] buffer)
        {
            // Loops because one Read may return fewer bytes than requested, and stops when Read
            // returns 0 at the end of the stream.
            int got = 0;
            while (got < buffer.Length)
            {
                int n = s.Read(buffer, got, buffer.Length - got);
                if (n <= 0)
                    break;
                got += n;
            }
        }

        /// <summary>
        /// Uses ReadFully, so a stream that ends early yields zero bytes in the missing low-order
        /// positions instead of stopping partway through a single call.
        /// </summary>
        public static ulong GetULongFromBuff(System.IO.Stream s, ProcType t)
        {
            byte[] bytes = new byte[8];
            ReadFully(s, bytes);
            return GetULongFromBuff(bytes, 0, t);
        }

        /// <summary>
        /// Big-endian 64-bit shorthands. The signed versions reinterpret the same 64 bits as two's
        /// complement, so -1 travels as eight 0xFF bytes and comes back as -1.
        /// </summary>
        public static ulong GetUint64(Stream s)
        {
            return GetULongFromBuff(s, ProcType.BigEndian);
        }

        public static long GetInt64(Stream s)
        {
            return (long)GetULongFromBuff(s, ProcType.BigEndian);
        }

        public static void PutUint64(ulong val, Stream s)
        {
            PutULongInBuff(s, val, ProcType.BigEndian);
        }


        public static void PutInt64(long val, Stream s)
        {
            PutULongInBuff(s, (ulong)val, ProcType.BigEndian);
        }

        public static ulong GetULongFromBuff(byte[] buff, int start, ProcType procType)
        {
            ulong ret = 0;

            if (buff.Length >= (start + 7))
            {
                ulong tmpByte1, tmpByte2, tmpByte3, tmpByte4;
                ulong tmpByte5, tmpByte6, tmpByte7, tmpByte8;

                if (procType == ProcType.BigEndian)
                {
                    tmpByte1 = buff[start];
                    tmpByte2 = buff[start + 1];
                    tmpByte3 = buff[start + 2];
                    tmpByte4 = buff[start + 3];
                    tmpByte5 = buff[start + 4];
                    tmpByte6 = buff[start + 5];
                    tmpByte7 = buff[start + 6];
                    tmpByte8 = buff[start + 7];
                }
                else
                {
                    tmpByte8 = buff[start];
                    tmpByte7 = buff[start + 1];
                    tmpByte6 = buff[start + 2];
                    tmpByte5 = buff[start + 3];
                    tmpByte4 = buff[start + 4];
                    tmpByte3 = buff[start + 5];
                    tmpByte2 = buff[start + 6];
                    tmpByte1 = buff[start + 7];
                }

                // The temporaries are ulong so the shifts of up to 56 bits stay within the value's
                // width instead of wrapping as they would on a 32-bit int.
                ret = (tmpByte1 << 56) | (tmpByte2 << 48) | (tmpByte3 << 40) | (tmpByte4 << 32) |
                                                    (tmpByte5 << 24) | (tmpByte6 << 16) | (tmpByte7 << 8) | tmpByte8;
            }
            else
            {
                throw new Exception("Buffer length cannot support ulong from index " + start + ".");
            }
            return ret;
        }

        public static void PutULongInBuff(Stream s, ulong val, ProcType procType)
        {
            byte[] buff = new byte[8];
            PutULongInBuff(buff, 0, val, procType);
            s.Write(buff, 0, buff.Length);
        }

        /// <summary>
        /// BigEndian stores the most significant byte at start. The other branch writes the same
        /// eight bytes into reversed positions, with the lowest byte at start.
        /// </summary>
        public static void PutULongInBuff(byte[] buff, int start, ulong val, ProcType procType)
        {
            if (buff.Length >= start)
            {
                // Each mask isolates one byte and the shift brings it down to the low 8 bits, so
                // 0x0102030405060708 gives tmpByte1 = 0x01 through tmpByte8 = 0x08.
                ulong tmpByte1 = (val & 0xff00000000000000) >> (8 * 7);
                ulong tmpByte2 = (val & 0x00ff000000000000) >> (8 * 6);
                ulong tmpByte3 = (val & 0x0000ff0000000000) >> (8 * 5);
                ulong tmpByte4 = (val & 0x000000ff00000000) >> (8 * 4);
                ulong tmpByte5 = (val & 0x00000000ff000000) >> (8 * 3);
                ulong tmpByte6 = (val & 0x0000000000ff0000) >> (8 * 2);
                ulong tmpByte7 = (val & 0x000000000000ff00) >> (8 * 1);
                ulong tmpByte8 = (val & 0x00000000000000ff);

                if (procType == ProcType.BigEndian)
                {
                    buff[start] = (byte)tmpByte1;
                    buff[start + 1] = (byte)tmpByte2;
                    buff[start + 2] = (byte)tmpByte3;
                    buff[start + 3] = (byte)tmpByte4;
                    buff[start + 4] = (byte)tmpByte5;
                    buff[start + 5] = (byte)tmpByte6;
                    buff[start + 6] = (byte)tmpByte7;
                    buff[start + 7] = (byte)tmpByte8;
                }
                else
                {
                    buff[start + 7] = (byte)tmpByte1;
                    buff[start + 6] = (byte)tmpByte2;
                    buff[start + 5] = (byte)tmpByte3;
                    buff[start + 4] = (byte)tmpByte4;
                    buff[start + 3] = (byte)tmpByte5;
                    buff[start + 2] = (byte)tmpByte6;
                    buff[start + 1] = (byte)tmpByte7;
                    buff[start + 0] = (byte)tmpByte8;
                }
            }
            else
            {
                throw new Exception("Buffer length cannot support ulong from index " + start + ".");
            }

        }

        public static void PutULongInBuff(ulong val, Stream s, ProcType procType)
        {
            byte[] buff = new byte[8];
            PutULongInBuff(buff, 0, val, procType);
            s.Write(buff, 0, buff.Length);
        }

        /// <summary>
        /// Copies min(value.Length, maxSize) bytes into buff beginning at start and leaves the rest
        /// of buff untouched. A 3-byte value with maxSize 8 copies 3 bytes.
        /// </summary>
        public static void PutBytesInBuff(byte[] buff, int start, byte[] value, int maxSize)
        {
            if (value.Length < maxSize)
            {
                maxSize = value.Length;
            }
            for (int i = 0; i < maxSize; i++)
            {
                buff[start + i] = value[i];
            }
        }

        /// <summary>
        /// Returns an empty array when the file does not exist. Otherwise the array is sized from
        /// the file length read at the time of the existence check.
        /// </summary>
        public static byte[] ConvertFileToByteArray(string filePath)
        {
            byte[] returnBytes = new byte[0];
            FileInfo fi = new FileInfo(filePath);
            if (fi.Exists)
            {
                returnBytes = new byte[fi.Length];
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader reader = new BinaryReader(stream);
                    returnBytes = reader.ReadBytes(returnBytes.Length);
                }
            }
            return returnBytes;
        }

        /// <summary>
        /// Clamps len to the bytes left after startingIndex, so an array of 10 bytes with start 8
        /// and len 5 yields 2 bytes.
        /// </summary>
        public static byte[] CopyBytesFromArray(byte[] inputArr, int startingIndex, int len)
        {
            if ((inputArr.Length - startingIndex) < len)
            {
                len = inputArr.Length - startingIndex;
            }
            int tmpStart = 0;
            byte[] returnArr = new byte[len];
            for (int i = startingIndex; i < startingIndex + len; i++)
            {
                returnArr[tmpStart] = inputArr[i];
                tmpStart++;
            }
            return returnArr;
        }

        public static byte[] ConcatByteArrays(byte[] firstArr, byte[] secondArr)
        {
            byte[] returnArr = new byte[firstArr.Length + secondArr.Length];
            firstArr.CopyTo(returnArr, 0);
            secondArr.CopyTo(returnArr, firstArr.Length);
            return returnArr;
        }

        /// <summary>
        /// Reads a fixed-point number as two big-endian 32-bit words: the whole part, then
        /// billionths. Because GetUint32 returns a signed int, a negative whole part survives:
        /// words -2 and 500000000 give -1.5. The scaling is done in decimal before the final
        /// conversion to double.
        /// </summary>
        public static double GetDouble(Stream s)
        {
            double ret = 0;
            decimal left = (decimal)GetUint32(s);
            decimal right = (decimal)GetUint32(s);

            ret = (double)(left + (right * 0.000000001m));

            return ret;
        }

        /// <summary>
        /// Stores the floor of val and the truncated fraction in billionths. 3.25 gives 3 and
        /// 250000000, and -1.5 gives floor -2 with (-1.5 + 2) * 1e9 = 500000000, which GetDouble
        /// turns back into -1.5.
        /// </summary>
        public static void PutDouble(double val, Stream s)
        {
            int left = (int)Math.Floor(val);
            int right = (int)Math.Floor((((decimal)val - (decimal)left) * 1000000000));

            PutUint32(left, s);
            PutUint32(right, s);
        }

        /// <summary>
        /// Big-endian 16-bit writer; the (ushort) cast keeps only the low 16 bits of val.
        /// </summary>
        public static void PutUint16(int val, Stream s)
        {
            PutUShortInBuff((ushort)val, s, ProcType.BigEndian);
        }

        public static ushort GetUint16(Stream s)
        {
            return GetUShortFromBuff(s, ProcType.BigEndian);
        }

        public static void PutUint32(long val, Stream s)
        {
            PutUIntInBuff((uint)val, s, ProcType.BigEndian);
        }

        /// <summary>
        /// Reinterprets the 32 bits as int, so values of 0x80000000 and above come back negative;
        /// GetDouble relies on this for negative whole parts.
        /// </summary>
        public static int GetUint32(Stream s)
        {
            return (int)GetUIntFromBuff(s, ProcType.BigEndian);
        }
        public static void PutUint32(int val, Stream s)
        {
            PutUIntInBuff((uint)val, s, ProcType.BigEndian);
        }
        /// <summary>
        /// Writes the low byte of each char with no length and no terminator, so the reader must
        /// already know how many bytes to take.
        /// </summary>
        public static void PutStringInBuf(string val, Stream ios)
        {
            for (int i = 0; i < val.Length; i++)
            {
                ios.WriteByte((byte)val[i]);
            }
        }

        /// <summary>
        /// Reads len bytes with a single Read into a fresh buffer of that size, then decodes it
        /// through the byte-array overload with startIndex passed unchanged.
        /// </summary>
        public static string GetStringFromBuf(Stream ios, int startIndex, int len, bool bStopAtNull)
        {

            string retVal = "";
            byte[] buf = new byte[len];
            ios.Read(buf, 0, len);
            retVal = GetStringFromBuf(buf, startIndex, len, bStopAtNull);
            return retVal;
        }

        /// <summary>
        /// Decodes len bytes from startIndex as UTF-8 and returns an empty string when buf is null
        /// or too short. With bStopAtNull, decoding ends before the first zero byte: "AB\0C" with
        /// len 4 gives "AB".
        /// </summary>
        public static string GetStringFromBuf(byte[] buf, int startIndex, int len, bool bStopAtNull)
        {
            string retVal = "";
            UTF8Encoding en = new UTF8Encoding();
            int tmpEnd;
            tmpEnd = startIndex + len - 1;
            if ((buf != null) && (buf.Length >= (startIndex + len)))
            {
                if (bStopAtNull)
                {
                    for (int i = startIndex; i < startIndex + len; i++)
                    {
                        if (buf[i] == 0x00)
                        {
                            // tmpEnd becomes the index just before the null, so the count tmpEnd -
                            // startIndex + 1 leaves it out. A null at startIndex gives a count of
                            // 0 and an empty string.
                            tmpEnd = i - 1;
                            break;
                        }
                    }
                }
                retVal = en.GetString(buf, startIndex, tmpEnd - startIndex + 1);
            }
            return retVal;
        }
        /// <summary>
        /// Returns a fresh big-endian array; 0x1234 gives {0x12, 0x34}.
        /// </summary>
        public static byte[] ToUshortBuf(ushort val)
        {
            byte[] retVal = new byte[2];
            PutUShortInBuff(retVal, 0, val, ProcType.BigEndian);
            return retVal;
        }

        /// <summary>
        /// Returns a fresh big-endian array; 0x01020304 gives {0x01, 0x02, 0x03, 0x04}.
        /// EncodeVlUint depends on this byte order.
        /// </summary>
        public static byte[] ToUIntBuf(uint val)
        {
            byte[] retVal = new byte[4];
            PutUIntInBuff(retVal, 0, val, ProcType.BigEndian);
            return retVal;
        }

        #region Swapper Methods

        /// <summary>
        /// Reads the low byte as two BCD digits: high nibble as tens, low nibble as ones, so 0x42
        /// gives 42. Bits above 8 are ignored and nibbles above 9 are not rejected, so 0x1F gives
        /// 25.
        /// </summary>
        public static int BcdToDec(int bcd)
        {
            int t = (bcd & 0xF0) >> 4;
            int o = bcd & 0x0F;

            return (t * 10) + o;
        }

        public static int BcdToDec(byte bcd)
        {
            return BcdToDec((int)bcd);
        }

        #endregion Swapper Methods

        #region VLQ (Variable Length Quantity) Operations

        /// <summary>
        /// Implements the writing of a variable length uint value (between 0 and 268,435,455).
        /// </summary>
        /// <param name="num">The number to write (max value of 268,435,455)</param>
        /// <param name="outStream">Stream to write the value on to.</param>
        public static void WriteVlUint(int num, MemoryStream outStream)
        {
            // Appends EncodeVlUint's bytes at outStream's current position.
            byte[] encodedVal = EncodeVlUint(num);
            outStream.Write(encodedVal, 0, encodedVal.Length);
        }

        /// <summary>
        /// Encodes the given integer as variable length unsigned int, per the SEL spec
        /// </summary>
        /// <param name="num">The number to encode.</param>
        /// <returns>A byte[] formatted according to the SEL specification of variable length unsigned int.</returns>
        public static byte[] EncodeVlUint(int num)
        {
            // Encodes num in 7-bit groups with the most significant group first and 0x80 on every
            // byte but the last, which is the reverse group order of WriteVariableLength.
            // workingArray holds four groups, with row 3 the least significant, covering 28 bits.
            byte[] retVal = null;

            // ToUIntBuf gives big-endian bytes, so walking i from 3 down and j from 0 up visits
            // the value's bits from bit 0 upward.
            byte[] valAsBytes = ToUIntBuf((uint)num);
            byte[] workingArray = new byte[4];
            //******************************
            //Shift the value into parts
            //******************************
            int workRow = 3, bitIndx = 0, bitVal = 0;
            for (int i = valAsBytes.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < 8; j++) //Move the i'th byte a bit at a time
                {
                    // Copies bit j of the current byte to bit bitIndx of the current row. After 7
                    // bits, bitIndx wraps and the next row up takes the following bits. For 300,
                    // the low 7 bits 0x2C land in row 3 and the remaining value 2 lands in row 2.
                    if ((valAsBytes[i] & (int)Math.Pow(2.0, j)) > 0)
                    {
                        bitVal = (int)Math.Pow(2.0, bitIndx);
                        workingArray[workRow] |= (byte)bitVal;
                    }
                    if ((bitIndx = bitIndx + 1) > 6)
                    {
                        bitIndx = 0;
                        workRow--;
                    }
                }
            }

            //******************************
            //Set the MSbits on all the bytes but the last
            //******************************
            int fullLength = 1;
            int firstByte = -1;
            // Skips leading zero rows. From the first non-zero row on, every row except the last
            // gets 0x80 and counts toward the length, including zero rows in between. For 300,
            // rows {0, 0, 2, 0x2C} give firstByte 2 and the result {0x82, 0x2C}.
            for (int i = 0; i < workingArray.Length - 1; i++)
            {
                if (workingArray[i] > 0 || firstByte != -1)
                {
                    fullLength++;   //Increment resulting array size
                    if (firstByte == -1)
                    {
                        firstByte = i;  //Determine first non-empty byte
                    }
                    workingArray[i] |= 0x80;
                }
            }
            // If the top three rows are all zero, the value fits in 7 bits and the result is row 3
            // alone: 0 gives {0x00} and 100 gives {0x64}.
            if (firstByte == -1)
            {
                firstByte = workingArray.Length-1;  //Determine first non-empty byte
            }
            //******************************
            //Shorten the return Array
            //******************************
            retVal = new byte[fullLength];
            for (int i = 0; i < fullLength; i++)
            {
                retVal[i] = workingArray[firstByte];
                firstByte++;
            }

            return retVal;
        }

        /// <summary>
        /// Decodes a Variable Length Unsigned Int read from the given stream, according to the SEL Specification.
        /// </summary>
        /// <param name="src">Stream to start decoding from.</param>
        /// <returns>Integer representation of the given VLUint representation.</returns>
        public static uint DecodeVlUint(Stream src)
        {
            // Collects bytes up to and including the first one with a clear top bit, then decodes
            // them with the array overload. It throws EndOfStreamException if the stream ends
            // first.
            MemoryStream workStream = new MemoryStream();
            byte val = 0;
            bool done = false;
            while (!done)
            {
                val = ReadEncodedByte(src);
                workStream.WriteByte(val);
                if ((val & 0x80) == 0)
                {
                    done = true;
                }
            }
            workStream.Flush();
            workStream.Position = 0;
            return DecodeVlUint(workStream.ToArray());
        }

        /// <summary>
        /// Decodes the given byte[], assuming it is a Variable Length Unsigned Int datatype according to the SEL Specification.
        /// </summary>
        /// <param name="src">byte[] encoded as a Variable Length Unsigned Int.</param>
        /// <returns>Integer representation of the given VLUint representation.</returns>
        public static uint DecodeVlUint(byte[] src)
        {
            // Finds the terminating byte (top bit clear), then walks backward from it and deposits
            // each byte's low 7 bits into trueBits, filling from the low end of trueBits[3]
            // upward. Bytes after the terminator are ignored.
            uint retVal = 0;
            byte[] trueBits = new byte[4];
            int tbByteIdx = 3;
            int bitIdx = 0;
            int stopIdx = -1;

            //Determine where the VLU ends
            for (stopIdx = 0; stopIdx < src.Length; stopIdx++)
            {
                if ((src[stopIdx] & 0x80) == 0)// The MSBit is 0 (lte 127)
                {
                    break;
                }
            }
            // For {0x82, 0x2C}, stopIdx is 1. 0x2C fills bits 0-6 of trueBits[3], bit 0 of 0x02
            // lands in bit 7, and bit 1 wraps to bit 0 of trueBits[2], giving {0, 0, 1, 0x2C} =
            // 300.
            for (int i = stopIdx; i >= 0; i--)
            {
                for (int j = 0; j < 7; j++)
                {
                    if ((src[i] & (byte)Math.Pow(2, j)) > 0)
                    {
                        trueBits[tbByteIdx] |= (byte)Math.Pow(2, bitIdx);
                    }
                    // Output bytes hold 8 bits while each input byte supplies 7, so the row
                    // changes after every 8 deposited bits rather than at group boundaries.
                    if ((bitIdx = bitIdx + 1) > 7)
                    {
                        bitIdx = 0;
                        tbByteIdx--;
                    }
                }
            }
            // trueBits is filled with index 3 as the lowest byte, so it is read back as
            // big-endian.
            retVal = GetUIntFromBuff(trueBits, 0, ProcType.BigEndian);
            return retVal;
        }

        /// <summary>
        /// Decodes a variable length unsigned float as per SEL specifications.  Note that the given stream should start at the beginning of the whole portion
        /// </summary>
        /// <param name="stream">The stream to decode from.</param>
        /// <returns>Representation of the encoded variable length float.</returns>
        public static float DecodeVlUfloat(Stream stream)
        {
            // The format is two VLUint sequences back to back: the whole part, then the fraction.
            // Each sequence ends at the first byte with a clear top bit, and both are read before
            // decoding.
            MemoryStream wholePortion = new MemoryStream(4);
            MemoryStream fracPortion = new MemoryStream(4);
            byte[] wholeBytes, fracBytes;
            byte buf;

            bool done = false;
            while (!done)
            {
                buf = ReadEncodedByte(stream);
                wholePortion.WriteByte(buf);
                if ((buf & 0x80) == 0)
                {
                    done = true;
                }
            }
            wholePortion.Flush();
            wholeBytes = wholePortion.ToArray();
            done = false;
            while (!done)
            {
                buf = ReadEncodedByte(stream);
                fracPortion.WriteByte(buf);
                if ((buf & 0x80) == 0)
                {
                    done = true;
                }
            }
            fracPortion.Flush();
            fracBytes = fracPortion.ToArray();
            return DecodeVlUfloat(wholeBytes, fracBytes);
        }

        /// <summary>
        /// Decodes a variable length float from a byte[] representation.
        /// </summary>
        /// <param name="encodedFloat">The byte[] representation to decode.</param>
        /// <returns>A float decoded from the given VLUfloat byte[].</returns>
        public static float DecodeVlUfloat(byte[] encodedFloat)
        {
            // Wraps the array in a stream; any bytes after the fraction's terminating byte are
            // ignored.
            MemoryStream encodedStream = new MemoryStream(encodedFloat);
            return DecodeVlUfloat(encodedStream);
        }

        /// <summary>
        /// Decodes a variable length float from a byte[] representation.
        /// </summary>
        /// <param name="integer">The byte[] representation of the integer portion to decode.</param>
        /// <param name="remainder">The byte[] representation of the remainder portion to decode.</param>
        /// <returns>A float decoded from the given VLUfloat byte[].</returns>
        public static float DecodeVlUfloat(byte[] integer, byte[] remainder)
        {
            // The number of fraction bytes sets the fixed-point denominator: the fraction value is
            // divided by 128 to the power of that count, padding bytes included. {0x02} and {0x40}
            // give 2 + 64/128 = 2.5.
            long intPart = 0;
            double decPart = 0;
            //Since the encoder uses octet-based precision, we decode the same way
            intPart = DecodeVlUint(integer);
            decPart = DecodeVlUint(remainder);

            decPart = (double)(decPart / Math.Pow(128, remainder.Length));
            return (float)(intPart + decPart);
        }

        /// <summary>
        /// Encodes the given float according to the SEL specified "VlUfloat" format.
        /// </summary>
        /// <param name="val">The float value to encode.</param>
        /// <param name="octetPercision">The user specified octetPrecision to use to determine encoding.</param>
        /// <returns>A byte[] represeting the given float value.</returns>
        public static byte[] EncodeVlUfloat(float val, int octetPercision)
        {
            // Writes floor(val) as a VLUint, then the fraction scaled by 128^octetPercision and
            // rounded, padded to octetPercision bytes so the decoder divides by the same power.
            // 2.5 at precision 1 gives whole {0x02} and fraction 0.5 * 128 = 64, that is {0x40}.
            MemoryStream workStream = new MemoryStream();
            //Write out the integer representation
            int wholePart = (int)Math.Floor(val);
            byte[] wholeEnc = EncodeVlUint(wholePart);
            workStream.Write(wholeEnc, 0, wholeEnc.Length);

            //Write out the decimal element
            decimal multFactor = (decimal)Math.Pow(128.0, octetPercision); //The number of bits used in VLU, raised to an exponent
            int remainder;
            // For a whole part of 1 or more, decimal.Remainder leaves what follows the whole
            // number, for example 2.5 rem 2 = 0.5. When the whole part is zero, val itself is the
            // fraction, which also avoids a decimal remainder by zero.
            if (wholePart != 0)
            {
                remainder = (int)Math.Round(decimal.Remainder((decimal)val, (decimal)wholePart) * multFactor);
            }
            else
            {
                remainder = (int)Math.Round((decimal)val * multFactor);
            }
            byte[] remainderEnc = EncodeVlUint(remainder);
            // Pads on the left with 0x80 bytes, which continue the sequence but add nothing to its
            // value, so the byte count equals octetPercision. At precision 2, 2.005 gives
            // round(0.005 * 16384) = 82, which becomes {0x80, 0x52} and decodes as 82/16384 ≈
            // 0.005.
            if (remainderEnc.Length < octetPercision)
            {
                byte[] padded = new byte[octetPercision];
                for (int i = 0; i < padded.Length - remainderEnc.Length; i++)
                {
                    padded[i] = 0x80;
                }
                remainderEnc.CopyTo(padded, padded.Length - remainderEnc.Length);
                remainderEnc = padded;
            }
            workStream.Write(remainderEnc, 0, remainderEnc.Length);
            workStream.Flush();
            return workStream.ToArray();
        }
        /// <summary>
        /// Marks a negative value with bit 0x40 of the first byte of the magnitude's encoding. When
        /// that bit is already part of the payload, a 0x80 byte with an empty payload is put in
        /// front so the sign bit is free.
        /// </summary>
        public static byte[] EncodeVlSfloat(float val, int octetPercision)
        {
            bool negative = (val < 0);
            if (negative)
            {
                val *= -1f;
            }
            byte[] encVal = EncodeVlUfloat(val, octetPercision);
            // For example, a whole part of 100 encodes as 0x64, which has 0x40 set, so the
            // encoding becomes {0x80, 0x64, ...}. A negative sign then turns the first byte into
            // 0xC0.
            if ((encVal[0] & 0x40) > 0)
            {
                //We need to set another more sig byte
                byte[] tmp = new byte[encVal.Length + 1];
                tmp[0] = (byte)0x80;
                for (int i = 0; i < encVal.Length; i++)
                {
                    tmp[i + 1] = encVal[i];
                }
                encVal = tmp;
            }
            if (negative)
            {
                encVal[0] |= 0x40;
            }
            return encVal;
        }

        /// <summary>
        /// Reads the sign from bit 0x40 of the first byte and clears it in the caller's array in
        /// place, then decodes the rest as a VLUint and negates it. {0xC0, 0x64} becomes {0x80,
        /// 0x64}, which is 100 and then -100.
        /// </summary>
        public static int DecodeVlSint(byte[] buf)
        {
            int retVal = 0;
            bool negative = ((buf[0] & 0x40) > 0);
            buf[0] &= 0xBF;
            retVal = (int)DecodeVlUint(buf);
            if (negative)
            {
                retVal *= -1;
            }
            return retVal;
        }

        public static int DecodeVlSint(Stream s)
        {
            // Collects bytes through the first one with a clear top bit, then hands them to the
            // array overload for sign handling.
            MemoryStream memStream = new MemoryStream();
            bool last = false;
            while (!last)
            {
                byte tmp = ReadEncodedByte(s);
                memStream.WriteByte(tmp);
                if ((tmp & 0x80) == 0)
                {
                    last = true;
                }
            }
            memStream.Flush();
            return DecodeVlSint(memStream.ToArray());
        }

        /// <summary>
        /// Integer counterpart of EncodeVlSfloat: encodes the magnitude as a VLUint, adds a leading
        /// 0x80 when the first byte already uses 0x40, then sets 0x40 for negatives. 5 gives
        /// {0x05}, -5 gives {0x45}, and -100 gives {0xC0, 0x64}.
        /// </summary>
        public static byte[] EncodeVlSint(int val)
        {
            bool negative = (val < 0);
            if (negative)
            {
                val *= -1;
            }
            byte[] encVal = EncodeVlUint(val);
            if ((encVal[0] & 0x40) > 0)
            {
                //We need to set another more sig byte
                byte[] tmp = new byte[encVal.Length + 1];
                tmp[0] = (byte)0x80;
                for (int i = 0; i < encVal.Length; i++)
                {
                    tmp[i + 1] = encVal[i];
                }
                encVal = tmp;
            }
            if (negative)
            {
                encVal[0] |= 0x40;
            }
            return encVal;
        }

        /// <summary>
        /// Takes the sign from the first byte of the integer portion and clears it in the caller's
        /// intPortion array before the unsigned decode; the remainder portion carries no sign.
        /// </summary>
        public static float DecodeVlSfloat(byte[] intPortion, byte[] remainderPortion)
        {
            float retVal = 0f;
            bool negative = ((intPortion[0] & 0x40) > 0);
            intPortion[0] &= 0xBF;
            retVal = DecodeVlUfloat(intPortion, remainderPortion);
            if (negative)
            {
                retVal *= -1;
            }
            return retVal;
        }

        /// <summary>
        /// Reads the same two terminated sequences as DecodeVlUfloat(Stream), then decodes them
        /// with sign handling.
        /// </summary>
        public static float DecodeVlSfloat(Stream src)
        {
            float retVal = 0f;
            MemoryStream intStream = new MemoryStream();
            MemoryStream remainderStream = new MemoryStream();
            byte tmp = 0;
            bool last = false;
            while (!last)
            {
                tmp = ReadEncodedByte(src);
                intStream.WriteByte(tmp);
                if ((tmp & 0x80) == 0)
                {
                    last = true;
                }
            }
            intStream.Flush();
            last = false;
            while (!last)
            {
                tmp = ReadEncodedByte(src);
                remainderStream.WriteByte(tmp);
                if ((tmp & 0x80) == 0)
                {
                    last = true;
                }
            }
            remainderStream.Flush();
            retVal = DecodeVlSfloat(intStream.ToArray(), remainderStream.ToArray());
            return retVal;
        }

        public static float DecodeVlSfloat(byte[] src)
        {
            MemoryStream memStream = new MemoryStream(src);
            return DecodeVlSfloat(memStream);
        }

        /// <summary>
        /// Writes an unsigned value as a VLUint byte count followed by its big-endian bytes without
        /// leading zeros. 0x0102 gives {0x02, 0x01, 0x02}, and 0 has no value bytes, giving {0x00}.
        /// </summary>
        public static byte[] EncodeOpaqueI(ulong encodeValue)
        {
            MemoryStream outStream = new MemoryStream();
            byte[] tmp;

            MemoryStream checkOutStream = new MemoryStream();
            bool canWrite = false;

            ulong thisByte, filter;

            for (int i = 0; i < 8; i++)
            {
                // filter selects byte i counting from the most significant end; i = 0 shifts by 56
                // and i = 7 by 0.
                filter = 255UL << ((7 - i) * 8);
                thisByte = (ulong)((encodeValue & filter) >> ((7 - i) * 8));

                // canWrite is set at the first non-zero byte, so later zero bytes are kept and
                // only leading zeros are dropped.
                if (canWrite)
                {
                    checkOutStream.WriteByte((byte)thisByte);
                }
                else if (thisByte > 0)
                {
                    checkOutStream.WriteByte((byte)thisByte);
                    canWrite = true;
                }
            }
            checkOutStream.Flush();
            checkOutStream.Position = 0;

            tmp = EncodeVlUint((int)checkOutStream.Length);

            outStream.Write(tmp, 0, tmp.Length);

            tmp = new byte[8];
            int read;
            // checkOutStream holds at most 8 bytes, so this copy finishes in one pass of the
            // 8-byte buffer.
            while ((read = checkOutStream.Read(tmp, 0, tmp.Length)) > 0)
            {
                outStream.Write(tmp, 0, read);
            }

            outStream.Flush();
            return outStream.ToArray();
        }

        #endregion VLQ (Variable Length Quantity) Operations

        /// <summary>
        /// Masks to the low byte and formats two uppercase hex digits: 10 gives "0A", 0x1A3 gives
        /// "A3", and -1 gives "FF".
        /// </summary>
        public static string To2Hex(int i)
        {
            return System.String.Format("{0:X2}", i & 0xff);
        }

        //*******************************************
        // Checksum calculations
        //*******************************************
        /**
 * Generate Fletcher's 16-bit checksum for @p data.
 *
 * @param data First byte of the data block.
 */
        public static ushort Fletcher16(byte[] data)
        {
            return Fletcher16(data, 0, data.Length);
        }

        /**
         * Generate Fletcher's 16-bit checksum for @p count bytes
         * located @p start bytes into @p data.
         *
         * @param data First byte of the data block.
         * @param start offset of first index to calculate
         * @param count Number of bytes from @p first to use for checksum generation.
         *
         * @see fletcher16
         */
        public static ushort Fletcher16(byte[] data, long start, long count)
        {
            // Both running sums stay modulo 255, and sum2 adds sum1 after every byte, so byte
            // order changes the result. sum2 is packed into the high byte: {0x01, 0x02} gives sum1
            // 1 then 3 and sum2 1 then 4, so 0x0403. An empty range gives 0.
            ushort sum1 = 0;
            ushort sum2 = 0;

            for (long index = start; index < start + count; index++)
            {
                sum1 = (ushort)((sum1 + (ushort)data[index]) % 255);
                sum2 = (ushort)((sum2 + sum1) % 255);
            }

            return (ushort)((sum2 << 8) | sum1);
        }

        /*
         * +---------------------------------------------------------------------------+
         * |               Polynomial Division Algorithm for CRC Generation             |
         * +---------------------------------------------------------------------------+
         * | For each bit of the input, msb first:                                     |
         * |      Let X = msb of remainder XOR the data bit.                           |
         * |      Shift remainder left 1 bit.                                          |
         * |      If X is 1 then remainder = remainder XOR &H1021.                     |
         * | The remainder is inverted and masked to 16 bits when complete.            |
         * +---------------------------------------------------------------------------+
         */
        public static int GetCrc16CCITT(byte[] buf, long start, long len)
        {
            // The register starts at 0. crc is not masked inside the loop, but only bit 15 is
            // tested and the XOR with 0x1021 touches only the low 16 bits, so the higher bits that
            // pile up never affect the result and the final mask drops them. This bit-at-a-time
            // form yields CalculateCrc's register, inverted here.
            int crc = 0;
            int lookup = 0x1021;
            for (long i = 0; i < len; i++)
            {
                byte currentByte = buf[start + i];
                for (int j = 0; j < 8; j++)
                {
                    bool bit = (((currentByte >> (7 - j)) & 1) == 1);
                    bool c15 = (((crc >> 15) & 1) == 1);
                    crc <<= 1;
                    if (c15 ^ bit) crc ^= lookup;
                }
            }
            crc ^= 0xFFFF;
            crc &= 0xFFFF;
            return crc;
        }

        public static int GetCrc16CCITT(byte[] bytes)
        {
            return GetCrc16CCITT(bytes, 0, bytes.Length);
        }

        public static ushort GetCrc9(byte[] bytes, int length)
        {
            // Runs a 9-bit register with polynomial 0x59, starting at 0, feeding each byte's bits
            // most significant first. The register is masked back to 9 bits after every step.
            ushort retVal = 0;
            ushort lookup = 0x59;
            bool overflow = false;
            for (int i = 0; i < length; i++)
            {
                byte currentByte = bytes[i];
                for (int j = 0; j < 8; j++) //Move the bit through the byte
                {
                    bool bit = (((currentByte >> (7 - j)) & 1) == 1);
                    bool c8 = (((retVal >> 8) & 1) == 1);
                    retVal <<= 1;
                    if (c8 ^ bit)
                    {
                        // overflow keeps only whether the final bit step applied the polynomial;
                        // the adjustment after the loop reads it.
                        overflow = true;
                        retVal ^= lookup;
                    }
                    else
                    {
                        overflow = false;
                    }
                    retVal &= 0x1FF; //0001 1111 1111
                }
            }
            // After the loop the register is shifted right one bit. If the last step applied the
            // polynomial, that XOR is undone first and bit 8 is set after the shift. Then all 9
            // bits are inverted, so empty input gives 0x1FF.
            if (!overflow)
            {
                retVal >>= 1; //simulate the zeross thats at the end
            }
            else
            {
                retVal ^= lookup;
                retVal >>= 1; //simulate the zeross thats at the end
                retVal += 0x100;
            }
            //invert the value
            retVal ^= 0x1FF; //0001 1111 1111
            retVal &= 0x1FF;
            return retVal;
        }

        public static ushort CalculateCrc(byte[] buf, int start, int len)
        {
            // Byte-at-a-time CRC-16 with polynomial 0x1021 and start value 0, feeding bits most
            // significant first with no final inversion. Each byte is XORed into the high half and
            // then shifted through eight steps, and the ushort casts drop bit 16 each time.
            ushort crc = 0;
            int i;
            int crcHighFirst = 0x8000;
            int polynomial = 0x1021;

            for (i = 0; i < len; i++)
            {
                crc = (ushort)(crc ^ (buf[i + start] << 8));
                int j = 8;

                do
                {
                    if ((crc & crcHighFirst) == crcHighFirst)
                    {
                        crc = (ushort)((crc << 1) ^ polynomial);
                    }
                    else
                    {
                        crc = (ushort)((crc << 1));
                    }
                } while ((--j) != 0);
            }
            return (crc);
        }

        public static ushort GetCrc9(byte[] bytes)
        {
            return GetCrc9(bytes, bytes.Length);
        }

        public static long GetCrc32(byte[] bytes, int length)
        {
            // Computes a CRC-32 with polynomial 0x04C11DB7, start 0, bits most significant first
            // and no final inversion, with the register masked to 32 bits inside a long. Bytes go
            // in as pairs with the second byte first: {0xAA, 0xBB, 0xCC, 0xDD} is fed as 0xBB,
            // 0xAA, 0xDD, 0xCC, and with an odd length the last byte is stored in even but never
            // fed.
            long retVal = 0;
            long lookup = 0x04C11DB7;
            long even = 0;
            long odd = 0;
            bool isEven = false;
            for (int i = 0; i < length; i++)
            {
                byte currentByte = bytes[i];
                // When isEven is true, the first byte of a pair is waiting in even, and the
                // arriving byte completes the pair.
                if (isEven)
                {
                    odd = (long)currentByte;
                    isEven = false;

                    for (int j = 0; j < 8; j++) //Move the bit through the odd byte
                    {
                        bool bit = (((odd >> (7 - j)) & 1) == 1);
                        bool c31 = (((retVal >> 31) & 1) == 1);
                        retVal <<= 1;
                        if (c31 ^ bit) retVal ^= lookup;
                        retVal &= 0xFFFFFFFF;
                    }
                    for (int j = 0; j < 8; j++) //Move the bit through the even byte
                    {
                        bool bit = (((even >> (7 - j)) & 1) == 1);
                        bool c31 = (((retVal >> 31) & 1) == 1);
                        retVal <<= 1;
                        if (c31 ^ bit) retVal ^= lookup;
                        retVal &= 0xFFFFFFFF;
                    }
                }
                else
                {
                    even = (long)currentByte;
                    isEven = true;
                }
            }
            return retVal & 0xFFFFFFFF;
        }

        public static long GetCrc32(byte[] bytes)
        {
            return GetCrc32(bytes, bytes.Length);
        }

        #region Custom Type Serialization and Deserialization

        /// <summary>
        /// Reads in a string from the input stream, assumes the first byte is the length of the string
        /// </summary>
        /// <param name="s">Input stream containing encoded string</param>
        /// <returns>Decoded ascii string.</returns>
        public static string GetSmallStringFromBuf(Stream s)
        {
            // Takes one length byte (0-255), then that many bytes decoded as ASCII. ReadFully
            // leaves zero bytes, decoded as '\0', if the stream ends early.
            int stringLength = s.ReadByte();
            byte[] stringBytes = new byte[stringLength];
            ReadFully(s, stringBytes);
            return Encoding.ASCII.GetString(stringBytes);
        }

        /// <summary>
        /// Writes out multiple ascii characters (First byte is number of chars, up to 255 characters)
        /// </summary>
        /// <param name="s">Encode this string to the output stream.</param>
        public static void PutSmallStringInBuf(string s, Stream o)
        {
            // Encoding.ASCII turns each non-ASCII character into '?', so the byte count equals the
            // character count. The length byte keeps only the low 8 bits of that count, so round
            // trips through GetSmallStringFromBuf hold up to 255 characters.
            byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(s);
            o.WriteByte((byte)stringBytes.Length);
            o.Write(stringBytes, 0, stringBytes.Length);
        }

        public static string GetBigStringFromBuf(Stream s)
        {
            // Same layout as the small string but with a 16-bit big-endian length, allowing up to
            // 65535 bytes.
            int stringLength = GetUShortFromBuff(s, ProcType.BigEndian);
            byte[] stringBytes = new byte[stringLength];
            ReadFully(s, stringBytes);
            return Encoding.ASCII.GetString(stringBytes);
        }
        public static void PutBigStringInBuf(string s, Stream o)
        {
            byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(s);
            // The (ushort) cast keeps the low 16 bits of the byte count.
            ByteShift.PutUShortInBuff((ushort)stringBytes.Length, o, ProcType.BigEndian);
            o.Write(stringBytes, 0, stringBytes.Length);
        }

        public static void PutString(string val, Stream s)
        {
            // Strings over 255 characters are cut to the first 255, so the one-byte prefix and the
            // bytes that follow agree. Each character contributes only its low byte.
            int len = val.Length;
            if (len >= 256)
            {
                len = 255;
            }
            s.WriteByte((byte)len);
            for (int i = 0; i < len; i++)
            {
                s.WriteByte((byte)val[i]);
            }
        }

        /// <summary>
        /// Serializes a string whose length is described by the first byte (up to 255 bytes).
        /// </summary>
        /// <param name="s">the input source indicating the data to be serialized into a string.</param>
        /// <returns>A string representation of the data contained in the given source.</returns>
        public static string GetString(Stream s)
        {
            StringBuilder retVal = new StringBuilder();
            // ReadByte returns -1 at the end, so an empty stream fails the loop test at once and
            // gives an empty string. Each following byte becomes one char from U+0000 to U+00FF.
            int len = s.ReadByte();
            while (len-- > 0)
            {
                retVal.Append((char)s.ReadByte());
            }
            return retVal.ToString();
        }
        /// <summary>
        /// Stream read wrapper to get the input stream into a byte[].
        /// </summary>
        /// <param name="s">Input stream to read from.</param>
        /// <param name="target">Read the bytes into this</param>
        /// <param name="start">The start index in target array to read into</param>
        /// <param name="count">The number of bytes to read in.</param>
        /// <returns>Total number of bytes read into the target buffer.</returns>
        public static int ReadInput(Stream s, byte[] target, int start, int count)
        {
            // Reads into a scratch array of the target's size at the same offset, then copies the
            // bytes actually read into target from start onward. Returns -1 when Read reports the
            // end with 0 bytes, and 0 for an empty target.
            if (target.Length == 0)
            {//We should never get here...
                return 0;
            }

            byte[] tmp = new byte[target.Length];
            int bytesRead = s.Read(tmp, start, count);
            if (bytesRead == 0)
            {
                return -1;
            }

            for (int i = start; i < start + bytesRead; i++)
            {
                target[i] = tmp[i];
            }

            return bytesRead;
        }
        #endregion Custom Type Serialization and Deserialization

        #region character encoding/decoding methods

        public static string GetUtf16Le(byte[] input)
        {
            // Encoding.Unicode is UTF-16 little-endian, so every two bytes form one code unit.
            return System.Text.Encoding.Unicode.GetString(input);

        }

        public static byte[] PutUtf16Le(string input)
        {
            return Encoding.Unicode.GetBytes(input);
        }

        public static string GetUtf16Le(Stream ips, int len)
        {
            string retVal = "";
            // Compares len with the stream's total Length, not with the bytes left after Position,
            // and returns an empty string when len is larger. The bytes come from a single Read.
            if (len <= ips.Length)
            {
                byte[] buff = new byte[len];
                ips.Read(buff, 0, len);
                retVal = GetUtf16Le(buff);
            }
            return retVal;
        }

        #endregion character encoding/decoding methods

        #region String Conversion Methods
        public static long GetVlUint(Stream ips, int len)
        {
            // Reads len bytes with a single Read, then interprets them as a big-endian unsigned
            // value of 0-4 bytes.
            byte[] buff = new byte[len];
            ips.Read(buff, 0, len);
            return GetVlUint(buff);
        }

        public static long GetVlUint(byte[] uIntBytes)
        {
            // Picks the big-endian reader by byte count: {} gives 0, {0x01, 0x00, 0x00} gives
            // 65536, and {0xFF, 0xFF, 0xFF, 0xFF} gives 4294967295, which fits in the long result.
            // More than four bytes throws an IOException.
            long retVal = 0;
            if (uIntBytes.Length == 0)
                retVal = 0;
            else if (uIntBytes.Length == 1)
                retVal = uIntBytes[0] & 0xFF;
            else if (uIntBytes.Length == 2)
                retVal = ByteShift.GetUint16(new MemoryStream(uIntBytes));
            else if (uIntBytes.Length == 3)
                retVal = ByteShift.GetUint24FromBuf(new MemoryStream(uIntBytes));
            else if (uIntBytes.Length == 4)
                retVal = ByteShift.GetUIntFromBuff(new MemoryStream(uIntBytes), ProcType.BigEndian);
            else
                throw new IOException("The given uIntBytes must be 0-4 bytes in length.");
            return retVal;
        }

        public static MemoryStream PutVlUint(long val)
        {
            // Uses the fewest big-endian bytes for the value: 0x12 takes 1, 0x1234 takes 2,
            // 0x123456 takes 3, and values up to 0xFFFFFFFF take 4. The byte count is not stored,
            // so the reader must pass it to GetVlUint.
            MemoryStream retVal = new MemoryStream();
            if (val <= 0xFF)
                retVal.WriteByte((byte)val);
            else if (val > 0xFF && val <= 0xFFFF)
                ByteShift.PutUint16((int)val, retVal);
            else if (val > 0xFFFF && val <= 0xFFFFFF)
                ByteShift.PutUint24InBuf((int)val, retVal);
            else if (val > 0xFFFFFF && val <= 0xFFFFFFFF)
                ByteShift.PutUint32(val, retVal);
            // The stream's Position is left at its end after writing, so callers must rewind it or
            // use ToArray to get the bytes.
            return retVal;
        }
        #endregion
    }
}
