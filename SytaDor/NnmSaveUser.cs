/*
 * Network message with op code 0x0004 that carries a single NtiSu record; Record stays null when
 * the parameterless constructor is used.
 */
namespace SytaDor
{
    public class NnmSaveUser : NtiNetMsg
    {
        public const int OP_CODE = 0x0004;

        public NtiSu Record { get; set; }

        public NnmSaveUser() {}

        public NnmSaveUser(NtiSu record)
        {
            Record = record;
        }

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
