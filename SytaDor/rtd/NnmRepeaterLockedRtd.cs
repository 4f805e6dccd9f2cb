/*
 * Defines a real-time message, opcode 175, that carries a single flag isLocked; Accept passes it
 * to the visitor's Visit overload for this type.
 */
using Trident;
using SytaDor.Util;

namespace SytaDor.rtd
{
    public class NnmRepeaterLockedRtd : NtiRtdMsg
    {
        public const int OP_CODE = 175;


        public bool isLocked;

        /***************     Accessors and Mutators    ***********************/

        public override int OpCode { get { return OP_CODE; } }
        public NnmRepeaterLockedRtd() { }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        } // Accept iNtiNetMsgElementVisitor visitor
    }
}
