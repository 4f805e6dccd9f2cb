using System;
using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// Wire format: uint version, int body length, body bytes, then a ushort CRC-16 when version is
    /// at least MasterVersion.
    /// </summary>
    public abstract class StreamableVersioned : Streamable, Readable, Writable
    {
        public const uint MasterVersion = 3;

        /// <summary>
        /// The version of this stream.  This affects things like serialization order,
        /// and which fields are serialized.
        /// </summary>
        public uint Version { get; protected set; }

        /// <summary>
        /// Creates a streamable object at the current master version.
        /// </summary>
        protected StreamableVersioned()
        {
            Version = MasterVersion;
        }

        /// <summary>
        /// Implemented by derived classes to deserialize the object.
        /// </summary>
        /// <param name="stream"></param>
        protected abstract void DoRead( DataStream stream );

        /// <summary>
        /// Reads this streamable object from the given data stream.
        /// </summary>
        public virtual void Read( DataStream stream )
        {
            // Read in the version.
            uint oldVersion = stream.Version;
            uint version;
            stream.read( out version );

            // The version read here is applied to the stream and to this object. The stream's
            // earlier version is put back after DoRead.
            stream.Version = version;
            Version = version;

            int length;
            stream.read( out length );
            // A negative length is rejected before any buffer is allocated.
            if (length < 0)
                throw new InvalidDataException( "Invalid packet length." );
            byte[] packet = ReadPacket( stream, length );
            // Older versions carry no checksum field, so reading one here would misalign the
            // stream.
            if (version >= StreamableVersioned.MasterVersion)
            {
                // Verify that this is good data!
                ushort crc16Check;
                stream.read( out crc16Check );
                ushort crc16Act = (ushort)ByteShift.GetCrc16CCITT(packet, 0, length);
                if (crc16Check != crc16Act)
                    throw new InvalidDataException( "Checksum failed." );
            }
            MemoryStream myStream = new MemoryStream( packet );
            // DoRead parses its own copy of the body, so it cannot consume bytes past the declared
            // length.
            DataStream ds2 = stream.CreateNewOfSameType();
            ds2.SetStream( myStream );
            ds2.Version = version;

            // Do the actual loading ourselves, since we need to know the size beforehand.
            DoRead( ds2 );

            // Return to the original version.
            stream.Version = oldVersion;
        }

        /// <summary>
        /// Reads the packet body in pieces, so storage grows with the data actually received
        /// rather than with the length stated ahead of it.
        /// </summary>
        private static byte[] ReadPacket( DataStream stream, int length )
        {
            // The chunk is at most 81920 bytes. For length 0 the loop never runs and an empty body
            // is returned.
            byte[] chunk = new byte[Math.Min( length, 81920 )];
            using (MemoryStream body = new MemoryStream())
            {
                int remaining = length;
                while (remaining > 0)
                {
                    int n = Math.Min( remaining, chunk.Length );
                    stream.Read( chunk, 0, n );
                    body.Write( chunk, 0, n );
                    remaining -= n;
                }
                return body.ToArray();
            }
        }

        /// <summary>
        /// Implemented by derived types to actually serialize them.
        /// </summary>
        protected abstract void DoWrite( DataStream stream );

        /// <summary>
        /// Writes this streamable object to the given data stream.
        /// </summary>
        public virtual void Write( DataStream stream )
        {
            uint oldVersion = stream.Version;
            // A nonzero version already on the stream wins, so nested objects are written at the
            // outer version. Zero means none is set.
            uint version = oldVersion > 0 ? oldVersion : this.Version;
            
            stream.write( version );
            stream.Version = version;

            MemoryStream memStrm = new MemoryStream();
            // copy the contents
            DataStream dataStrm = stream.CreateNewOfSameType();
            dataStrm.SetStream( memStrm );
            dataStrm.Version = version;
            DoWrite( dataStrm );

            // b/c streams may be preceded by other data that we don't know the size of in advance,
            // we first serialize, then pass that serialized length.
            // We also perform a CRC when we're writing at version 3.
            byte[] memStrmArray = memStrm.ToArray();
            // The body is serialized to memory first because its length must be written ahead of
            // it.
            stream.write( memStrmArray.Length );
            stream.Write( memStrmArray, 0, memStrmArray.Length );
            if (version >= MasterVersion)
            {
                ushort crc = (ushort) ByteShift.GetCrc16CCITT(memStrmArray);
                stream.write( crc );
            }

            // Restores the caller's version so later fields are not affected by this object's
            // version.
            stream.Version = oldVersion;
        }
    }
}
