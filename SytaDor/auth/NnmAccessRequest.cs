/*
 * Message with opcode 0x77 (119) carrying a token string that starts empty rather than null.
 */
using SytaDor;

namespace SytaDor.auth
{
    public class NnmAccessRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x77;                        //       119

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public string Token = "";

        public NnmAccessRequest() { }
    }
}
