namespace Trident.Streams
{
    /// <summary>
    /// Implemented by types that can write themselves to a DataStream.
    /// </summary>
    public interface Writable
    {
        /// <summary>
        /// Write to the stream
        /// </summary>
        /// <param name="stream"></param>
        void Write(DataStream stream);
    }
}
