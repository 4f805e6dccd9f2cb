/*
 * Message with op code 0x79 that carries no fields; only its op code and its visitor dispatch set
 * it apart from other messages.
 */
namespace SytaDor
{
    public class NnmSnmpReq : NtiNetMsg
    {
        public const int OP_CODE = 0x79;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        /// <summary>
        /// Standard Visitor method
        /// </summary>
        /// <param name="visitor">Visitor</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
