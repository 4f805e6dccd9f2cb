/*
 * Fieldless message with op code 0x58; it carries no data, so the visitor's overload for this type
 * is all that processes it.
 */
namespace SytaDor
{
    public class NnmTimeGet : NtiNetMsg
    {
        public const int OP_CODE = 0x58;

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
