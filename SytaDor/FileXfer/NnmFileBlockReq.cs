/*
 * Network message with op code 134 that asks for one block of a file, identified by the file id,
 * the block number and the requested block size.
 */
using Trident;

namespace SytaDor.FileXfer
{
    public class NnmFileBlockReq: NtiNetMsg 
    {
        public const int OP_CODE = 134;

        public override int OpCode { get { return OP_CODE;} }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public Tuuid FileId = new Tuuid();
        public ulong BlockNo;
        public uint BlockSize;
    }
}
