namespace Trident.Streams
{
    /// <summary>
    /// Implemented by types that can populate themselves from a DataStream.
    /// </summary>
    public interface Readable
    {
        /// <summary>
        /// Reads the stream
        /// </summary>
        /// <param name="stream"></param>
        void Read(DataStream stream);
    }
}
