/*
 * Message with opcode 0x70 carrying a 16-byte challenge code, twice the eight bytes held by the
 * 0x71 answer message.
 */
using SytaDor;
using System;

namespace SytaDor.auth
{
    public class NnmChallengeRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x70;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public Byte[] ChallengeCode = new byte[16];

        public NnmChallengeRequest() { }
    }
}
