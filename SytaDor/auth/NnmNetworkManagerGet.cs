/*
 * Message with opcode 0x75 and no fields; the opcode alone carries the request.
 */
namespace SytaDor.auth
{
    public class NnmNetworkManagerGet : NtiNetMsg
    {
        public const int OP_CODE = 0x75;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmNetworkManagerGet() { }
    }
}
