using Trident;

namespace SytaDor.FileXfer
{
    public class NnmFileXferReqPath: NtiNetMsg 
    {
        public const int OP_CODE = 152;

        /// <summary>
        /// Returns the OP_CODE that identifies this message on the wire  
        /// </summary>
        public override int OpCode { get { return OP_CODE; } }

        /// <summary>
        /// Defaults to file type 3 unless the sender sets another value.
        /// </summary>
        public int FileType = 3;
        public string FileName = "";

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
