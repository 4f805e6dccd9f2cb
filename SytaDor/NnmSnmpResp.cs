/*
 * Message with op code 0x80 that carries a file package as raw bytes; filePackage is null until
 * assigned, so readers must allow for that.
 */
namespace SytaDor
{
    public class NnmSnmpResp : NtiNetMsg
    {
        public const int OP_CODE = 0x80;

        public byte[] filePackage;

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
