/*
 * Message with no fields, identified only by op code 0xb2, which Accept passes to a visitor's
 * Visit.
 */
namespace SytaDor
{
    public class NnmQueryUserWithSiteAllCallEnabled : NtiNetMsg
    {
        public const int OP_CODE = 0x000000b2;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
