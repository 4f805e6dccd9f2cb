/*
 * Defines a network message, opcode 175, whose payload is a raw byte array in File; Accept hands
 * the message to the visitor's Visit overload for this type.
 */
using System.IO;
using Trident;
using SytaDor.Util;

namespace SytaDor
{
    public class NnmProperties : NtiNetMsg
    {
        public const int OP_CODE = 175;


        public byte[] File;

        /***************     Accessors and Mutators    ***********************/

        public override int OpCode { get { return OP_CODE; } }
        public NnmProperties() { }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        } // Accept iNtiNetMsgElementVisitor visitor
    }
}
