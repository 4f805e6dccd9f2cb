/*
 * Message with opcode 0x74 (116) returning a token, a flag for whether it was issued and a version
 * string; all default to empty or false.
 */
using System;

namespace SytaDor.auth
{
    public class NnmTokenResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x74;                        //       116

        public String Token          = "";
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public Boolean TokenIssued = false;
        public String NetworkManagerVersion = "";

        public NnmTokenResponse() { }
    }
}
