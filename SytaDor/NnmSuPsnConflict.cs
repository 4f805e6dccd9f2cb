/*
 * Network message, op code 0x00d0, carrying a single ConflictSuId value; Accept dispatches it to
 * the visitor.
 */
namespace SytaDor
{
    public class NnmSuPsnConflict : NtiNetMsg
    {
        public const int OP_CODE = 0x00d0;

        public int ConflictSuId { get; set; }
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
