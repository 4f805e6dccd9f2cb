using System;
using Trident;

namespace SytaDor.FileXfer
{
    /// <summary>
    /// This message is sent to the server by a client when the client wishes to
    /// download a file from the server.  It is sent regardless of whether the
    /// server is to send a complete file or a file header only.  A response to
    /// this message from the server should be an NnmFileXferReq as described below.
    /// </summary>
    public class NnmFileXferHdr : NtiNetMsg
    {
        public const int OP_CODE = 0x85;
#region Properties
        /// <summary>
        /// Gets or sets the file id.
        /// </summary>
        /// <value>The file id.</value>
        public Tuuid FileId { get; set; }
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the size of the file.
        /// </summary>
        /// <value>The size of the file.</value>
        public UInt64 FileSize { get; set; }
        #endregion

        public NnmFileXferHdr()
        {

        }

        public NnmFileXferHdr(Tuuid fileId, string fileName, long fileSize)
        {
            this.FileId = fileId;
            this.FileName = fileName;
            // A negative fileSize wraps to a very large unsigned value.
            this.FileSize = (UInt64) fileSize;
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
