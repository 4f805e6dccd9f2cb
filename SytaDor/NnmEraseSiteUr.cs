/*
 * Network message with op code 0x00C9 and no fields; Accept hands it to the visitor's overload for
 * this type.
 */
namespace SytaDor
{
    public class NnmEraseSiteUr : NtiNetMsg
    {
        public const int OP_CODE = 0x00C9;
        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }


        public NnmEraseSiteUr() { }
    }
}
