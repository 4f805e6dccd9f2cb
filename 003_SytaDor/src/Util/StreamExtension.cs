using System.IO;

namespace SytaDor.Util { 
    public static class StreamExtension {
        /// <summary>
        /// Writes the whole buffer from offset 0 to any writable stream. A null buffer throws on
        /// Length.
        /// </summary>
        public static void Write(this Stream stream, byte[] buffer) {
            stream.Write(buffer, 0, buffer.Length);
        }
    } 
}
