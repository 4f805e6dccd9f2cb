namespace Trident.Streams
{
    using System.IO;
    using TypeRegistration;

    /// <summary>
    /// Messages are written as a checksummed header (version, key, body size, body CRC) followed by
    /// the body; on reading, the key selects the concrete type through the registrar.
    /// </summary>
    public abstract class AutoInstantiableStreamableVersioned<K, T, KH> : Streamable, AutoInstantiable<K>
        where T : AutoInstantiableStreamableVersioned<K, T, KH>
        where KH : AutoInstantiableStreamableVersioned<K, T, KH>.KeyHelperBase, new()
    {
        private static readonly Registrar<K, T> registrar = new Registrar<K, T>();
        /// <summary>
        /// Key serialization comes from a KH instance created once per closed generic type in the
        /// static constructor.
        /// </summary>
        private static readonly System.Func<DataStream, K> keyReader;
        private static readonly System.Action<DataStream, K> keyWriter;
        private static System.Func<T, T> objectProcessor;

        static AutoInstantiableStreamableVersioned()
        {
            var helper = new KH();
            keyReader = helper.ReadKey;
            keyWriter = helper.WriteKey;
        }

        public static void SetObjectPreprocessor(System.Func<T, T> preproc)
        {
            objectProcessor = preproc;
        }

        public abstract K GetKey();

        public static T Generate(DataStream stream)
        {
            var rv = default(T);
            uint oldVer = stream.Version;

            uint version;
            K key;
            ushort dataCrc;
            int dataSize;
            ReadHeader(stream, out version, out key, out dataCrc, out dataSize);

            rv = registrar.CreateObject(key);
            // For an unregistered key the body bytes are read and discarded so the next message
            // starts at its header.
            if (rv != null)
            {
                // Apply the version from the header to the stream so we read it in the correct format
                stream.Version = version;

                rv.DoReadBody(stream, dataSize, dataCrc);
            }
            else
            {
                var skipped = new byte[dataSize];
                stream.Read(skipped, 0, dataSize);
            }

            // The caller's version is restored so the header version applies only to this message.
            stream.Version = oldVer;

            return objectProcessor == null ? rv : objectProcessor.Invoke(rv);
        }

        private static void ReadHeader(DataStream stream, out uint version, out K key, out ushort dataCrc, out int dataSize)
        {
            // Don't add dictionary encoding to this, stream directly
            // Header is always crc'd, body is optional
            var crcHelper = new Crc16CCITTStream();
            var crcStream = new TStream(stream.Stream, crcHelper);
            var reader = stream.CreateNewOfSameType();
            reader.SetStream(crcStream);

            // Read version before all other data so we know if methods are swapped etc
            reader.read(out version);
            key = keyReader(reader);
            reader.read(out dataSize);
            reader.read(out dataCrc);
            // Read CRC data and compare them for validity
            ushort expectedCrc = crcHelper.Value;
            ushort actualCrc;
            reader.read(out actualCrc);

            if (expectedCrc != actualCrc)
            {
                throw new InvalidDataException("StreamableVersioned Header checksum failed.");
            }

            // A negative size is rejected before it is used as an array length for the body.
            if (dataSize < 0)
            {
                throw new InvalidDataException("StreamableVersioned Header data size is invalid.");
            }
        }

        public void Read(DataStream stream)
        {
            Read(stream, true);
        }

        public void Read(DataStream stream, bool doReadHeader)
        {
            uint oldVer = stream.Version;

            if (!doReadHeader)
            {
                // Get the version from the stream
                uint version;
                // Without a header there is no size or checksum: only the version precedes the
                // body.
                stream.read(out version);
                stream.Version = version;

                // Read the main body
                DoRead(stream);
            }
            else
            {
                // Read 16-bit header CRC and then body size
                uint version;
                K key;
                ushort dataCrc;
                int dataSize;
                ReadHeader(stream, out version, out key, out dataCrc, out dataSize);

                // Apply the version from the header to the stream so we read it in the correct format
                stream.Version = version;

                DoReadBody(stream, dataSize, dataCrc);
            }

            stream.Version = oldVer;
        }

        protected abstract uint GetLatestVersion();

        private void DoReadBody(DataStream stream, int dataSize, ushort expectedDataCrc)
        {
            // Read in data section, decrypted and checksummed
            var data = new byte[dataSize];
            // The return value of Read is not checked, so a short read leaves zeros at the end of
            // the buffer and the checksum then fails.
            stream.Read(data, 0, dataSize);
            bool validity = expectedDataCrc == ByteShift.GetCrc16CCITT(data, 0, dataSize);

            if (!validity)
            {
                throw new InvalidDataException("StreamableVersioned body checksum failed.");
            }

            // Get a memory stream with no stream processors so that the DoRead implementation doesn't have to worry
            // about managing dictionary encoders/decoders
            var memoryStream = new MemoryStream(data);
            var reader = stream.CreateNewOfSameType();
            reader.SetStream(memoryStream);
            reader.Version = stream.Version;

            DoRead(reader);
        }

        protected abstract void DoRead(DataStream stream);

        private static void WriteHeader(DataStream stream, uint version, K key, ushort dataCrc, int dataSize)
        {
            // Don't add dictionary encoding to this, stream directly
            // 1. Header is always crc'd, body is optional
            var crcHelper = new Crc16CCITTStream();
            var crcStream = new TStream(stream.Stream, crcHelper);
            var writer = stream.CreateNewOfSameType();
            writer.SetStream(crcStream);

            writer.write(version);
            keyWriter(writer, key);
            writer.write(dataSize);
            writer.write(dataCrc);

            // 2. Write CRC data
            ushort crc = crcHelper.Value;
            writer.write(crc);
        }

        public void Write(DataStream stream)
        {
            Write(stream, true);
        }

        public void Write(DataStream stream, bool doWriteHeader)
        {
            uint oldVer = stream.Version;
            // A stream version of 0 means no version was requested, and the latest is written.
            uint version = oldVer > 0 ? oldVer : GetLatestVersion();

            DataStream writer = stream;
            // Wrap data payload in a memory stream so we can get the size and CRC
            var memoryStream = new MemoryStream();
            var inner = new Crc16CCITTStream();

            if (doWriteHeader)
            {
                // With a header the body goes to a memory stream first, so its size and CRC are
                // known before the header is written.
                var crc = new TStream(memoryStream, inner);
                writer = stream.CreateNewOfSameType();
                writer.SetStream(crc);
            }
            else
            {
                // Write the version of the serializer so the client knows what it is reading
                stream.write(version);
            }

            writer.Version = version;

            DoWrite(writer);

            // Write out data section length and CRC
            if (doWriteHeader)
            {
                // The header has to precede the body in the output, which is why the body was
                // buffered first.
                WriteHeader(stream, version, this.GetKey(), inner.Value, (int)memoryStream.Position);
                // GetBuffer can be longer than the data; Position marks the number of bytes
                // actually written.
                stream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
            }

            stream.Version = oldVer;
        }

        protected abstract void DoWrite(DataStream stream);

        public abstract class KeyHelperBase
        {
            public abstract K ReadKey(DataStream stream);
            public abstract void WriteKey(DataStream stream, K key);
        }
    }
}
