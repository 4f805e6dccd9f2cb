using System;
using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// Write-only sink that discards data but keeps a running CRC-16 over every byte written, using
    /// polynomial 0x1021. Position and Length still advance through the base class.
    /// </summary>
    public class Crc16CCITTStream : NullStream
    {
        /// <summary>
        /// The value of the polynomial used for CRC16CCITT.
        /// </summary>
        private const int Polynomial = 0x1021; // = 4129

        /// <summary>
        /// A running sum representing the CRC value.
        /// Note that we only perform 16-bit calculations, but a 32-bit value is required to retain
        /// the shifted data.
        /// </summary>
        private int crc;

        /// <summary>
        /// We don't support reading.
        /// </summary>
        public override bool CanRead { get { return false; } }
        /// <summary>
        /// We don't support seeking.
        /// </summary>
        public override bool CanSeek { get { return false; } }

        /// <summary>
        /// Gets the current CRC value as an unsigned 16 bit integer.
        /// </summary>
        public ushort Value
        {
            // The register is never masked while shifting, so only its low 16 bits count; the
            // result is their complement. After Reset the register is 0, so Value is 0xFFFF.
            get { return (ushort)((crc ^ 0xffff) & 0xffff); }
        }

        /// <summary>
        /// Write the specified data to the stream.  It is not actually stored anywhere, but
        /// a running CRC is updated with the newly-added bytes.
        /// </summary>
        public override void Write( byte[] buffer, int offset, int count )
        {
            // Called first so position and length advance by count whatever the CRC loop does.
            base.Write(buffer, offset, count);

            for (int i = 0; i < count; i++)
            {
                byte b = buffer[offset + i];
                for (int j = 0; j < 8; j++)
                {
                    // Bits are taken most significant first. The feedback is the top register bit
                    // XOR the input bit.
                    bool bit = ((b >> (7 - j) & 1) == 1);
                    bool c15 = ((crc >> 15 & 1) == 1);
                    crc = crc << 1;
                    if (c15 ^ bit)
                        crc ^= Polynomial;
                }
            }
        }

        public override long Seek( long offset, SeekOrigin origin )
        {
            throw new NotSupportedException();
        }

        public override int Read( byte[] buffer, int offset, int count )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resets the data stream.  This does NOT reset the position of the stream like
        /// Stream.Position = 0 would.  It resets the CRC value and disregards any data
        /// that was "written" to the stream.
        /// </summary>
        public void Reset()
        {
            // Only the register returns to 0; Position and Length keep their values.
            crc = 0;
        }
    }
}
