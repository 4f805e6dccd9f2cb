/*
 * Network message with op code 135 that returns one file block. BlockLen gives how many leading
 * bytes of Block hold data, and FileID and BlockNo say which file and which block they belong to.
 */
using Trident;

namespace SytaDor.FileXfer
{
    public class NnmFileBlockResp : NtiNetMsg 
    {
        public const int OP_CODE = 135;

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public Tuuid FileID = new Tuuid();
        public ulong BlockNo;
        public int BlockLen;
        public byte[] Block;
    }
}
