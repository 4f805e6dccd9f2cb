using Trident;

namespace SytaDor.FileXfer
{
    /// <summary>
    /// This message is sent by the client to the server when the client wishes
    /// to determine if the server is still busy preparing a file for transfer.
    /// The server is expected to respond to this message with another NnmFileXferPrepStatus
    /// message.
    /// </summary>
    public class NnmFileXferPrepStatus : NtiNetMsg
    {
        public const int OP_CODE = 0x310;

        #region Properties
        /// <summary>
        /// Gets or sets the file id.
        /// </summary>
        /// <value>The file id.</value>
        public Tuuid FileId { get; set; }
        /// <summary>
        /// Gets or sets the size of the total.
        /// </summary>
        /// <value>The size of the total.</value>
        public long TotalSize { get; set; }
        /// <summary>
        /// Gets or sets the bytes copied.
        /// </summary>
        /// <value>The bytes copied.</value>
        public long BytesCopied { get; set; }
        #endregion

        public NnmFileXferPrepStatus()
        {

        }

        /// <summary>
        /// No check ties BytesCopied to TotalSize; progress is whatever the values say.
        /// </summary>
        public NnmFileXferPrepStatus(Tuuid fileId, long totalSize, long bytesCopied)
        {
            this.FileId = fileId;
            this.TotalSize = totalSize;
            this.BytesCopied = bytesCopied;
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
