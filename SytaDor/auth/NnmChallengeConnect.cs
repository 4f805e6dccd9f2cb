/*
 * Message with opcode 0x99 that announces a protocol version; the constructor sets it to 14, the
 * same value the challenge response constructor writes.
 */
using SytaDor;
using System;

namespace SytaDor.auth
{
    public class NnmChallengeConnect : NtiNetMsg
    {
        public const int OP_CODE = 0x99;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public Int32 ProtocolVersion { get; set; }

        public NnmChallengeConnect()
        {
            ProtocolVersion = 14;
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
