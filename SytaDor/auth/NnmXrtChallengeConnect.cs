/*
 * Message with opcode 0xae announcing a protocol version that defaults to 14, the same shape as
 * the 0x99 connect message under a different opcode.
 */
using System;

namespace SytaDor.auth
{
    public class NnmXrtChallengeConnect : NtiNetMsg
    {
        public const int OP_CODE = 0xae;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public Int32 ProtocolVersion { get; set; }

        public NnmXrtChallengeConnect()
        {
            ProtocolVersion = 14;
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
