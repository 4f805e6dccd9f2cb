/*
 * Defines the file-transfer header message identified by op code 0x8085, adding a block size to
 * the inherited file id, name and size. Accept dispatches to the visitor overload for this type.
 */
namespace SytaDor.FileXfer
{
    public class NnmFileXferHdrBlock : NnmFileXferHdr
    {
        #region abstract implementation
        //-------------------------- abstract implementation -------------
        public const int OP_CODE = 0x8085;

        #endregion

        #region methods
        //---------------------------- methods --------------
        public NnmFileXferHdrBlock()
        {
        }

        public NnmFileXferHdrBlock(Tuuid fileId, string fileName, long fileSize, uint blockSize)
        {
            FileId = fileId;
            FileName = fileName;
            // Sizes from 0 upward convert to ulong unchanged.
            FileSize = (ulong)fileSize;
            BlockSize = blockSize;
        }
        #endregion

        #region properties
        //--------------------------- properties ---------------
        public uint BlockSize { get; set; }

        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // Passing this lets overload resolution pick the Visit method for NnmFileXferHdrBlock.
            visitor.Visit(this);
        }
        #endregion
    }
}
