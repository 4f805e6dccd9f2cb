/*
 * Message with op code 0x57 that carries a time as text in TimeString, which starts empty rather
 * than null.
 */
namespace SytaDor
{
    public class NnmTimeSet : NtiNetMsg
    {
        public const int OP_CODE = 0x57;

        public string TimeString = "";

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
            // NnmTimeReturn inherits this method, so it reaches the NnmTimeSet overload of Visit.
            visitor.Visit(this);
        }
    }
}
