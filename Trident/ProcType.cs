namespace Trident
{
    /// <summary>
    /// Byte order used by ByteShift buffer reads and writes.
    /// </summary>
    public enum ProcType
    {
        /// <summary>
        /// Big Endian is the normal ordering for bytes i.e. the MOST SIGNIFICANT first
        /// </summary>
        BigEndian = 0,

        /// <summary>
        /// Little Endian is the opposite of BigEndian (least significant first or "backwards"
        /// </summary>
        LittleEndian = 1
    }
}
