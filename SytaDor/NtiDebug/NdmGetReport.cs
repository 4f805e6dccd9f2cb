/*
 * Debug message with op code 0x03 whose Encode writes only what the base class writes and adds no
 * body bytes.
 */
using System.IO;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NdmGetReport : NtiDebugMessage
    {
        public const int OP_CODE = 0x03;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Encode(Stream s)
        {
            base.Encode(s);
        }
    }
}
