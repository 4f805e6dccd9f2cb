/*
 * Defines a network message, opcode 176, that carries an integer ResetFlags; Accept passes the
 * message to the visitor's matching Visit overload, so the handling lives in the visitor.
 */
using Trident;
using SytaDor.Util;

namespace SytaDor
{
    public class NnmResetConfiguration : NtiNetMsg
    {
        public const int OP_CODE = 176;


        public int ResetFlags;

        /***************     Accessors and Mutators    ***********************/

        public override int OpCode { get { return OP_CODE; } }
        public NnmResetConfiguration() { }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        } // Accept iNtiNetMsgElementVisitor visitor
    }
}
