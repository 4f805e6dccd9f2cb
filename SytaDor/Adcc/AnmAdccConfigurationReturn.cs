/*
 * A network message with opcode 516 that carries its data in the config byte array and dispatches
 * to the visitor.
 */
namespace SytaDor.Adcc
{
    public class AnmAdccConfigurationReturn : NtiNetMsg
    {
        public const int OP_CODE = 516;

        public byte[] config;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
