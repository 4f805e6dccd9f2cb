using Trident;

namespace SytaDor.FileXfer
{
    public class NnmFileXferComplete : NtiNetMsg 
    {
        public enum ResultEnum
        {
            Success = 0,                // The update was reported to be successful
            FileFormatError = 1,        // The file was corrupt
            RebootInProgressError = 2,  // Is a reboot already in progress?
        };

        /// <summary>
        /// Sent to the board after a download ends, whether or not every block arrived.
        /// </summary>
        public const int OP_CODE = 136;  

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public Tuuid fileId;
        public ResultEnum PostTransferResult = ResultEnum.Success;
    }
}
