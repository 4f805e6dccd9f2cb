/*
 * Network message with opcode 0x0406 that holds a single SuId; Accept routes it to the visitor's
 * overload for this type.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsFindUserRequest : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public int SuId { get; set; }
        #endregion // Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0406;
    }
}
