/*
 * Tracks only a position and a length, so callers can write, seek and ask for the size as on a
 * real stream while no bytes are kept. Writes and Position changes push the length up to the
 * furthest position reached, and SetLength can set it to any value.
 */
using System;
using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// Doesn't contain any data.
    /// Discards anything written to it.
    /// EOF is returned for any read operation.
    /// Meant to be used for debugging.
    /// </summary>
    public class NullStream : Stream
    {
        /// <summary>
        /// Both start at zero. For example, writing 10 bytes and then seeking to 4 leaves pos at 4
        /// and len at 10.
        /// </summary>
        private long pos;
        private long len;

        public override long Position
        {
            get { return pos; }
            set
            {
                pos = value;
                if (pos > len)
                {
                    len = pos;
                }
            }
        }

        public override long Length
        {
            get { return len; }
        }

        public override void SetLength( long value )
        {
            // pos is not adjusted, so it can end up past the new length.
            len = value;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanTimeout
        {
            get { return false; }
        }

        public override void Write( byte[] buffer, int offset, int count )
        {
            pos += count;
            if (pos > len)
            {
                len = pos;
            }
        }

        public override int Read( byte[] buffer, int offset, int count )
        {
            // The requested range is zero-filled and 0 is returned, which callers read as end of
            // stream; pos does not move.
            Array.Clear(buffer, offset, count);
            return 0;
        }

        public override long Seek( long offset, SeekOrigin origin )
        {
            // Each case goes through Position, so seeking past the end also raises Length. An
            // origin outside these three leaves the position as it was.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position += offset;
                    break;
                case SeekOrigin.End:
                    Position = Length + offset;
                    break;
            }
            return Position;
        }

        public override void Flush()
        {
            // No-op.
        }
    }
}
