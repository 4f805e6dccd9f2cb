/*
 * Message with opcode 0x76 carrying a byte array package; the field has no initializer, so it is
 * null until assigned.
 */
namespace SytaDor.auth
{
    public class NnmNetworkManagerReturn : NtiNetMsg
    {
        public const int OP_CODE = 0x76;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public byte[] filePackage;

        public NnmNetworkManagerReturn() { }
    }
}
