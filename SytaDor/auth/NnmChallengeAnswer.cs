/*
 * Message with opcode 0x71 carrying an encrypted challenge code, preallocated as eight zero bytes.
 */
using SytaDor;
using System;

namespace SytaDor.auth
{
    public class NnmChallengeAnswer : NtiNetMsg
    {
        public const int OP_CODE = 0x71;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public Byte[] EncryptedChallengeCode = new byte[8];

        public NnmChallengeAnswer() { }
    }
}
