using System.IO;

namespace Trident
{
    /// <summary>
    /// Compact binary round-trip for a type. The three TinyDeseralize overloads are expected to
    /// read the same layout that TinySeralize writes.
    /// </summary>
    public interface ITinyBinFormattable
    {
        /// <summary>
        /// This function writes all of its contents to a new byte array and returns it.
        /// </summary>
        byte[] TinySeralize();

        /// <summary>
        /// This function reads in from the specified stream and populates its members.
        /// </summary>
        void TinyDeseralize(Stream s);

        /// <summary>
        /// This function reads from the specified byte array and populates its members.
        /// </summary>
        void TinyDeseralize(byte[] buf);

        /// <summary>
        /// This function reads from the specified byte array and populates its members.
        /// </summary>
        void TinyDeseralize(byte[] buf, int start);
    }
}
