/*
 * Debug message with op code 0x04 that adds no fields or encoding of its own to its base class.
 */
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NdmErrorLogReq : NtiDebugMessage
    {
        public const int OP_CODE = 0x04;

        public override int OpCode
        {
            get { return OP_CODE; }
        }
    }
}
