/*
 * Message with opcode 0x78 (120) holding one flag for whether the connection is authorized; a
 * response built without setting it reports false.
 */
using SytaDor;
using System;

namespace SytaDor.auth
{
    public class NnmAccessResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x78;                        //       120

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public Boolean AuthorizedConnection = false;

        public NnmAccessResponse() { }
    }
}
