/*
 * Message with op code 0x0002 that returns unit records in RecordList, which is created empty so
 * it is not null after construction.
 */
namespace SytaDor
{
    public class NnmUserReturn : NtiNetMsg
    {
        public const int OP_CODE = 0x0002;

        public NtiUnitRecordList RecordList = new NtiUnitRecordList();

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
