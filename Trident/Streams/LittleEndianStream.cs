using System.IO;

namespace Trident.Streams
{
    /// <summary>
    /// Wrapper class for stream, reads/writes little endian data types
    /// </summary>
    public class LittleEndianStream : DataStream
    {
        public LittleEndianStream(System.IO.Stream streamToUse)
          : base(streamToUse)
        {
        }

        public LittleEndianStream()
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
            return new LittleEndianStream();
        }

        public override DataStream.Endianness GetEndianness()
        {
            return DataStream.Endianness.LittleEndian;
        }
        #endregion DataStream Interface

        /// <summary>
        /// Unlike the big-endian version, this always starts from a new MemoryStream.
        /// </summary>
        public static byte[] GetBytes(Writable data)
        {
            MemoryStream ms = new MemoryStream();
            LittleEndianStream tmp = new LittleEndianStream(ms);
            tmp.write(data);
            return ms.ToArray();
        }
    }
}
