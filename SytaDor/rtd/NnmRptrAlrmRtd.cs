/*
 * Defines a real-time message, opcode 154, that carries a repeater id, an on/off flag and a
 * numeric alarm code; Accept dispatches it to the visitor's matching Visit overload.
 */
using Trident;
using SytaDor.Util;

namespace SytaDor.rtd
{
    public class NnmRptrAlrmRtd : NtiRtdMsg
    {
        public const int OP_CODE = 154;

        public int RptrId;
        public bool IsOn;
        public long AlarmCode;
        
        /***************     Accessors and Mutators    ***********************/

        public override int OpCode { get { return OP_CODE; } }
        public NnmRptrAlrmRtd() { }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        } // Accept iNtiNetMsgElementVisitor visitor
    }

}
