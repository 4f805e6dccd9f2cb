/*
 * Serializes values to and from a wrapped stream in big-endian byte order, and also reads and
 * writes bit fields of any width through GetBits and PutBits. The bit methods share the inherited
 * bitBuffer, bitPos and streamPosAtBitOp state. If the stream has moved since the last bit
 * operation, any partial byte held for the next call is discarded. The typed read/write overloads
 * encode through the BigEndian helpers into localBuff and then move only the bytes the type needs.
 * Each of them returns this, so calls can be chained.
 */
using System;
using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// Wrapper class for stream, reads/writes big endian data types
    /// </summary>
    public class BigEndianStream : DataStream
    {
        /// <summary>
        /// Wraps an existing stream. All reads and writes go to it.
        /// </summary>
        public BigEndianStream(System.IO.Stream streamToUse)
          : base(streamToUse)
        {
        }

        /// <summary>
        /// Has no stream of its own. DoCreateNewOfSameType relies on this constructor.
        /// </summary>
        public BigEndianStream()
          : base()
        {
        }

        #region DataStream Interface
        /// <summary>
        /// Create a new stream of the current type
        /// </summary>
        /// <returns></returns>
        protected override DataStream DoCreateNewOfSameType()
        {
            return new BigEndianStream();
        }

        public override Endianness GetEndianness()
        {
            return Endianness.BigEndian;
        }
        #endregion DataStream Interface

        #region BitInterface

        public override uint GetBits(ushort count)
        {
            uint ret = 0x00;
            // Another read or write since the last bit operation moved the stream, so the buffered
            // bits no longer belong next to the current position and are dropped.
            if (stream.Position != streamPosAtBitOp)
                bitBuffer = null;

            // handle case where stream is newly assigned
            int bitBufferLen;
            if (bitBuffer == null)
            {
                // A fresh buffer holds just enough whole bytes for count bits. For example, 10
                // bits need 2 bytes.
                bitBufferLen = (int)Math.Ceiling(count / 8.0f);
                bitBuffer = new Byte[bitBufferLen];
                Read(bitBuffer, 0, bitBufferLen);
                bitPos = 0;
            }

            // handle case where stream is NOT newly assigned
            // and not enough bits remains, read remaining for further operations
            if (bitPos + count > 8 * bitBuffer.Length)
            {
                // realign old bit buffer with new bytes
                int newBitBufferLen = (int)Math.Ceiling((count + bitPos) / 8.0f);
                // Bytes already fully consumed are left behind. The partly used byte and anything
                // after it are copied to the front, and the rest of the array is filled from the
                // stream.
                Byte[] newBitBuffer = new Byte[newBitBufferLen];
                for (int i=0; i < newBitBufferLen; i++)
                {
                    if (bitPos / 8 + i >= bitBuffer.Length)
                        break;
                    newBitBuffer[i] = bitBuffer[bitPos / 8 + i];
                }
                UInt16 newBitPos = (UInt16)(bitPos - (bitPos / 8 * 8));
                stream.Read(newBitBuffer, bitBuffer.Length - bitPos / 8, newBitBuffer.Length - newBitPos/8 - 1);
                bitPos = newBitPos;
                bitBuffer = newBitBuffer;
            }
            // Records the stream position, so the next bit call can tell whether anything else
            // touched the stream in between.
            streamPosAtBitOp = stream.Position;
            // The mask starts at the first unread bit, counting from the most significant bit of
            // each byte. For example, bitPos 3 gives 0x10.
            byte usedBitMask = (byte)(0x1 << (7 - mod(bitPos, 8)));

            for (int i = 0; i < count; i++)
            {
                // At each byte boundary the bits gathered so far move up a byte. This keeps every
                // byte's masked bits in their own slot within ret.
                if (mod(bitPos + i, 8) == 0)
                    ret <<= 8;
                ret |= (uint)(usedBitMask & bitBuffer[(bitPos + i) / 8]);
                usedBitMask >>= 1;
                if (usedBitMask == 0x00)
                    usedBitMask = 0x80;
            }
            // Drops the unused low bits of the last byte. Worked case: bitPos 0, count 3, byte
            // 0b101xxxxx leaves ret 0b10100000; the shift is 5, which gives 5.
            ret >>= mod(8 - (bitPos + count), 8);

            // move position and reduce buffer if we're done
            bitPos += count;
            // Once a whole byte has been consumed, the buffer is trimmed so bitPos stays below 8.
            // An exactly empty buffer is released, and the next call reads fresh bytes.
            if (bitPos >= 8)
            {
                if (bitPos == bitBuffer.Length * 8)
                {
                    bitPos = 0;
                    bitBuffer = null;
                }
                else
                {
                    Byte[] newBuffer = new Byte[bitBuffer.Length - bitPos / 8];
                    for (int i = 0; i < newBuffer.Length; i++)
                        newBuffer[i] = bitBuffer[bitPos / 8 + i];
                    bitBuffer = newBuffer;
                    bitPos = (UInt16)mod(bitPos, 8);
                }
            }
            return ret;
        }

        /// <summary>
        /// Packs the low count bits of input after any bits still pending in bitBuffer. Complete
        /// bytes are written out. A trailing partial byte stays buffered until a later PutBits call
        /// fills it.
        /// </summary>
        public override void PutBits(ushort count, uint input)
        {
            // test if data is too large
            if ((input & ((1 << count) - 1)) != input)
                throw new Exception("BigEndianStream:  Output bit data is bigger than the requested number of bits.");

            // Pending bits are discarded if the stream moved since the last bit operation, just as
            // in GetBits.
            if (stream.Position != streamPosAtBitOp)
                bitBuffer = null;

            // handle case where stream is newly assigned
            int bitBufferLen;
            // A new buffer starts zeroed. This matters because bits are ORed in below and never
            // cleared.
            if (bitBuffer == null)
            {
                bitBufferLen = (int)Math.Ceiling(count / 8.0f);
                bitBuffer = new Byte[bitBufferLen];
                bitPos = 0;
            }

            // handle case where stream is NOT newly assigned
            // and not enough bits remains, read remaining for further operations
            if (bitPos + count > 8 * bitBuffer.Length)
            {
                // realign old bit buffer with new bytes
                int newBitBufferLen = (int)Math.Ceiling((count + bitPos) / 8.0f);
                Byte[] newBitBuffer = new Byte[newBitBufferLen];
                for (int i = 0; i < newBitBufferLen; i++)
                {
                    if (bitPos / 8 + i >= bitBuffer.Length)
                        break;
                    newBitBuffer[i] = bitBuffer[bitPos / 8 + i];
                }
                // Only the bit offset within the partly filled byte survives the realignment.
                bitPos = (UInt16)(bitPos - (bitPos / 8 * 8));
                bitBuffer = newBitBuffer;
            }

            // Shifts input left so its last bit lands on the final bit position. For example,
            // bitPos 0 and count 3 give a shift of 5, putting 0b101 at 0b10100000.
            int shiftSize = mod(8 - (bitPos + count), 8);
            uint inputSize = input << shiftSize;
            byte usedBitMask = (byte)(0x1 << shiftSize);

            // Walks from the last bit back to the first, so each byte is filled from its low mask
            // bit upward. The input moves down a byte whenever a byte's first bit has been
            // written.
            for (int i = count; i>0; i-- )
            {
                bitBuffer[(bitPos + i - 1) / 8] |= (byte)(inputSize & usedBitMask);
                // move the next bit into position
                if (mod(bitPos + i - 1, 8) == 0)
                    inputSize >>= 8;
                usedBitMask <<= 1;
                if (usedBitMask == 0x00)
                    usedBitMask = 0x01;
            }

            if (bitPos + count >= 8)
            {
                // Writes every complete byte, which is (bitPos + count) / 8 bytes. The unfinished
                // byte is kept as a one-byte buffer. When the bits end exactly on a byte boundary,
                // a zeroed byte is kept instead.
                this.stream.Write(bitBuffer, 0, (bitPos + count) / 8);
                Byte[] newBuffer = new Byte[1];
                if (mod(bitPos + count, 8) != 0)
                    newBuffer[0] = bitBuffer[bitBuffer.Length - 1];
                bitBuffer = newBuffer;
            }

            streamPosAtBitOp = stream.Position;
            // bitPos becomes the offset inside the kept byte. For example, bitPos 3 plus count 7
            // leaves 2.
            bitPos = (UInt16)mod(bitPos + count, 8);
        }

        #endregion BitInterface

        /// <summary>
        /// Serializes data into msSubclass when given, otherwise into a new MemoryStream. ToArray
        /// returns the whole stream contents, including anything already in msSubclass.
        /// </summary>
        public static byte[] GetBytes(Writable data, MemoryStream msSubclass = null)
        {
            MemoryStream ms = msSubclass ?? new MemoryStream();
            BigEndianStream tmp = new BigEndianStream(ms);
            tmp.write(data);
            return ms.ToArray();
        }

        /// <summary>
        /// Sends the array's bytes in reverse order, from the last element to the first. So {1, 2,
        /// 3} goes out as 3, 2, 1.
        /// </summary>
        public override DataStream write(byte[] val)
        {
            for (int i = 1; i <= val.Length; i++)
                write(val[val.Length - i]);
            return this;
        }

        /// <summary>
        /// Fills the array from its end, which undoes the reversal done by write(byte[]).
        /// </summary>
        public override DataStream read(byte[] val)
        {
            for (int i = 1; i <= val.Length; i++)
                read(out val[val.Length - i]);
            return this;
        }

        #region Policy-free versions of Read/Write
        public override DataStream write(short val)
        {
            // The helper encodes into the shared localBuff, and only its first 2 bytes are sent.
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 2);
            return this;
        }

        public override DataStream read(out short val)
        {
            Read(localBuff, 0, 2);
            val = BigEndian.ReadInt16(localBuff, 0, 8);
            return this;
        }

        public override DataStream write(ushort val)
        {
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 2);
            return this;
        }

        public override DataStream read(out ushort val)
        {
            Read(localBuff, 0, 2);
            val = BigEndian.ReadUint16(localBuff, 0, 8);
            return this;
        }

        /// <summary>
        /// Writes a UInt24 to the stream and advances the position by the size of a UInt24.
        /// </summary>
        /// <param name="val">The value to write.</param>
        /// <returns>Returns a reference to the current DataStream.</returns>
        public override DataStream write(UInt24 val)
        {
            // Converting through the implicit operator yields at most 24 significant bits, so
            // three bytes cover the value.
            uint inputVal = (uint)val;
            for (int i = 2; i >= 0; i--)
            {   // Write from most to least significant.
                // The low byte goes in the highest index. For example, 0x123456 is written as 12
                // 34 56.
                localBuff[i] = (byte)(inputVal & 0xff);
                inputVal >>= 8;
            }
            Write(localBuff, 0, 3);
            return this;
        }

        /// <summary>
        /// Reads a UInt24 from the stream and advances the position by the size of a UInt24.
        /// </summary>
        /// <param name="val">The value read from the stream.</param>
        /// <returns>Returns a reference to the current DataStream.</returns>
        public override DataStream read(out UInt24 val)
        {
            Read(localBuff, 0, 3);
            uint sum = 0;
            for (int i = 0; i < 3; i++)
            {   // Read from most to least significant.
                // Each earlier byte moves up 8 bits. Bytes 12 34 56 rebuild 0x123456.
                sum <<= 8;
                sum |= localBuff[i];
            }
            val = (UInt24)sum;
            return this;
        }

        public override DataStream write(uint val)
        {
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 4);
            return this;
        }

        public override DataStream read(out uint val)
        {
            Read(localBuff, 0, 4);
            val = BigEndian.ReadUint32(localBuff, 0, 8);
            return this;
        }

        public override DataStream write(int val)
        {
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 4);
            return this;
        }

        public override DataStream read(out int val)
        {
            Read(localBuff, 0, 4);
            val = BigEndian.ReadInt32(localBuff, 0, 8);
            return this;
        }

        public override DataStream write(ulong val)
        {
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 8);
            return this;
        }

        public override DataStream read(out ulong val)
        {
            Read(localBuff, 0, 8);
            val = BigEndian.ReadUint64(localBuff, 0, 8);
            return this;
        }

        public override DataStream write(long val)
        {
            BigEndian.Write(localBuff, 0, 8, val);
            Write(localBuff, 0, 8);
            return this;
        }

        public override DataStream read(out long val)
        {
            Read(localBuff, 0, 8);
            val = BigEndian.ReadInt64(localBuff, 0, 8);
            return this;
        }

        public override DataStream write(float val)
        {
            // BitConverter yields 4 bytes in platform order. They pass through
            // BigEndian.WriteBigEndianBytes into localBuff before being written.
            byte[] tmpBuff = BitConverter.GetBytes(val);
            BigEndian.WriteBigEndianBytes(tmpBuff, 0, tmpBuff.Length, localBuff, 0);
            Write(localBuff, 0, tmpBuff.Length);
            return this;
        }

        public override DataStream read(out float val)
        {
            Read(localBuff, 0, 4);
            // The read bytes go through the same helper into secondaryLocalBuff, mirroring the
            // write path, and are then handed to BitConverter.ToSingle.
            BigEndian.WriteBigEndianBytes(localBuff, 0, 4, secondaryLocalBuff, 0);
            val = BitConverter.ToSingle(secondaryLocalBuff, 0);
            return this;
        }

        #endregion Policy-free versions of Read/Write
    }
}
