using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// A "T" stream takes a master and slave stream.  Any actions performed against
    /// this stream have their results (and params, in the case of reads/writes)
    /// echoed to the slave stream.
    /// It is important to note that the master stream is the root - if you first
    /// write to the slave, then the master, the slave's previous data may be
    /// overwritten.  Writes are mirrored to the same positions.
    /// </summary>
    public class TStream : Stream
    {
        private readonly Stream master;
        private readonly Stream slave;
        /// <summary>
        /// Starting positions taken at construction map master positions onto the slave. With
        /// master at 100 and slave at 0, setting Position to 150 puts the slave at 50.
        /// </summary>
        private readonly long  mInitPos;
        private readonly long  sInitPos;

        public override long Position
        {
            get { return master.Position; }
            set
            {
                master.Position = value;
                slave.Position = (value - mInitPos) + sInitPos;
            }
        }

        public override long Length
        {
            get { return master.Length; }
        }

        public Stream Master
        {
            get { return master; }
        }
        public Stream Slave
        {
            get { return slave; }
        }

        public override void SetLength( long value )
        {
            // Only the master is resized; Length is always the master's.
            master.SetLength( value );
        }

        public override bool CanRead
        {
            // Reads are copied into the slave, so reading needs a writable slave.
            get { return master.CanRead && slave.CanWrite; }
        }

        public override bool CanWrite
        {
            get { return master.CanWrite && slave.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return master.CanSeek && slave.CanSeek; }
        }

        public override bool CanTimeout
        {
            // True if either stream supports timeouts.
            get { return master.CanTimeout || slave.CanTimeout; }
        }

        public TStream( Stream m, Stream s )
        {
            master = m;
            slave = s;
            mInitPos = m.Position;
            sInitPos = s.Position;
        }

        public override void Write( byte[] buffer, int offset, int count )
        {
            // The master is written first; if it throws, the slave receives nothing.
            master.Write( buffer, offset, count );
            slave.Write( buffer, offset, count );
        }

        public override int Read( byte[] buffer, int offset, int count )
        {
            int act = master.Read( buffer, offset, count );
            // Only the bytes actually read are mirrored, so a short or empty read writes no extra
            // data.
            slave.Write( buffer, offset, act );
            return act;
        }

        public override long Seek( long offset, SeekOrigin origin )
        {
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
            master.Flush();
            slave.Flush();
        }
    }
}
