using System;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Picks the event factory for an event-log stream from its header.
    /// </summary>
    public static class NtiEventFactoryFactory
    {
        /// <summary>
        /// Reads the file header at the current position and returns the factory for the encoder
        /// version it names, with the stream left at the first event. Returns null when the stream
        /// is not an event log (no header magic, or too short) or names an unknown version; a
        /// seekable stream is then put back where it was.
        /// </summary>
        public static NtiEventFactory GetEventParser(Stream ips)
        {
            NtiEventFactory factory = null;
            long startPos = ips.CanSeek ? ips.Position : 0;

            byte[] header = new byte[NtiEventFactory.HEADER_LEN];
            int offset = 0;
            while (offset < header.Length)
            {
                int read = ips.Read(header, offset, header.Length - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }

            if (offset == header.Length)
            {
                MemoryStream hdr = new MemoryStream(header);
                uint magic = (uint)ByteShift.GetUint32(hdr);
                int version = ByteShift.GetUint16(hdr);
                if (magic == NtiEventFactory.HEADER_MAGIC)
                {
                    switch (version)
                    {
                        case NtiEventFactoryVersion1.ENCODER_VERSION:
                            factory = new NtiEventFactoryVersion1();
                            break;
                    }
                }
            }

            if (factory == null && ips.CanSeek)
            {
                ips.Position = startPos;
            }

            return factory;
        }
    }
}
