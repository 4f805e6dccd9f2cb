/*
 * Encodes a request to run a logging test, sending a test type, a file size, a total size and a
 * file count. Encode takes Len from GetMessageLength before the base header is written, then
 * builds the payload, appends its CRC and writes both.
 */
using System.IO;
using System.Linq;
using Trident;

namespace SytaDor.MelderiaDebug
{
    public class NdmLogTestRequest: MelderiaDebugMessage
    {
        public const int OP_CODE = DEBUG_OPCODE_LOG_TEST_REQUEST;

        public const int TEST_TYPE_GENERATE_DATA = 0;
        public const int TEST_TYPE_ROTATE_LOGS = 1;
        public const int TEST_TYPE_DELETE_DATA = 2;
        public const int TEST_TYPE_TRIGGER_REALLOCATION = 3;
        public const int TEST_TYPE_SET_FGPS_WINDOW_FRAME = 4;

        public const int DEFAULT_FILE_SIZE = 10;    // MB
        public const int DEFAULT_TOTAL_SIZE = 100;  // MB
        public const int DEFAULT_FILE_COUNT = 0;   // files

        public int TestType = 0;
        public int FileSize = DEFAULT_FILE_SIZE;
        public int TotalSize = DEFAULT_TOTAL_SIZE;
        public int FileCount = 0;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

		public override void Encode(Stream s)
		{
            Len = GetMessageLength();
			base.Encode(s);

            MemoryStream crcBuf = new MemoryStream();
            crcBuf.WriteByte((byte)TestType);
            // Sizes are held in megabytes and sent in bytes, so the default of 10 becomes 10 ×
            // 1024 × 1024 = 10,485,760.
            ByteShift.PutUint32(FileSize * 1024 * 1024, crcBuf);
            ByteShift.PutUint32(TotalSize * 1024 * 1024, crcBuf);
            ByteShift.PutUint16(FileCount, crcBuf);
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(crcBuf.ToArray()), crcBuf);
            s.Write(crcBuf.ToArray(), 0, (int)crcBuf.Length);
		}

        /// <summary>
        /// Returns 11, the sum of the field widths; it has to stay in step with the writes in
        /// Encode, because the header announces this length.
        /// </summary>
        private int GetMessageLength()
        {
            int len = 0;
            len += 1; // TestType
            len += 4; // FileSize 
            len += 4; // TotalSize
            len += 2; // FileCount
            return len;
        }
    }
}
