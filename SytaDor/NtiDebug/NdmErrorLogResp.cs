/*
 * Debug message with op code 0x05 whose Decode reads the body bytes into the file byte array.
 */
using System.IO;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NdmErrorLogResp : NtiDebugMessage
    {
        public const int OP_CODE = 0x05;
        public byte[] file;

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            // The buffer size comes from Len as it stands after base.Decode returns.
            file = new byte[Len];
            s.Read(file, 0, file.Length);
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }
    }
}
