/*
 * Message with op code 0x81 that carries a file package as raw bytes in filePackage, which stays
 * null until assigned.
 */
namespace SytaDor
{
    public class NnmSnmpSave : NtiNetMsg
    {
        public const int OP_CODE = 0x81;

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
