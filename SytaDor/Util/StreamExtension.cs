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

        /// <summary>
        /// Writes the low 8 bits of value as one byte, for fields held in an int.
        /// </summary>
        public static void WriteByte(this Stream stream, int value) {
            stream.WriteByte((byte)value);
        }
    } 
}
