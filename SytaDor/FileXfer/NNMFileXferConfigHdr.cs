using System.IO;
using Trident;

// ================================================================================================
//
// This file is used for transferring files to/from the server to the client.  A more in depth
// discussion of the usage of these messages is provided in the definitions of the messages below.
// In general, the following steps are taken by a client when communicating with a server.
//
// 1. Discovery - to find out what files the server has on it.  The client can determine what files
//      are available by sending the NnmFileXferReq with the FileType set to
//        a. FT_ATR_FILE_LIST - to get the XML list of files available.
//        b. FT_ATR_FILE - to get the name of the file (the .nwp file) used for the attribute data on the server.
//      NOTE: The NNM Client will do this when it logs in to a server (the first time),
//      so it should not be necessary to re-do this unless the file list changes.
//
// 2. Discover Details: To find out details about the file, such as size and when the file was last modified,
//    the client sends an NnmFileXferHdr with the file name turned on, and the file size set to 0.  In the
//    NnmFileXferReq, the FileType must be set to FT_FILE.
//    NOTE: This is the only time the client sets the file size to 0 in the NnmFileXferHdr message.
//    The server will respond with an NnmFileXferHdr, and must also include the complete file name, the
//    file size (in bytes), and the file last modified time/date.
//
// 3. File download:  A client sends an NnmFileXferHdr message with the file name specified, and the file
//    size set to non-zero.  The file size should be determined from the response to the Discover Details
//    request.  In the NnmFileXferReq, the FileType must be set to FT_FILE.
//    This is in turn followed (starting with the second iteration) by an NnmFileXferStatus message
//    which is sent by the client in response to an NnmFileXferBlock message from the server.
//
// 4. File upload:  A client sends an NnmFileXferHdr message with the file name set of the file to be
//    uploaded, and sets the file size to 0.  It will respond to the NnmFileXferHdr with an NnmFileXferBlock,
//    with the first bytes set to describe details about the file itself (e.g. size).  The server
//    responds with an NnmFileXferStatus message, unless its the last message.
//
// ================================================================================================
namespace SytaDor.FileXfer
{
    #region XFER_HDR_CFG

    /// <summary>
    /// Nnm file transfer for REP config file
    /// This message is sent to the server by a client when the client wishes to
    /// download a file from the server.  It is sent regardless of whether the
    /// server is to send a complete file or a file header only.  A response to
    /// this message from the server should be an NnmFileXferReq as described below.
    /// </summary>
    public class NnmFileXferConfigHdr : NnmFileXferHdr
    {
        /// <summary>
        /// new hides the base constant; callers that read NnmFileXferHdr.OP_CODE on this type still
        /// get 0x85, while the OpCode property returns 0x8185.
        /// </summary>
        public new const int OP_CODE = 0x8185;
        
        public NnmFileXferConfigHdr()
        {

        }

        public NnmFileXferConfigHdr(Tuuid fileId, string fileName, long fileSize) : base(fileId, fileName, fileSize)
        {
            
        }

        /// <summary>
        /// The overridden property is what identifies the message, so code should read OpCode, not
        /// the constant.
        /// </summary>
        public override int OpCode
        {
            get { return OP_CODE; }
        }
        /// <summary>
        /// Overridden so the visitor overload for the config header is picked rather than the base
        /// header one.
        /// </summary>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Only this subclass carries a reboot state; a plain header has none.
        /// </summary>
        public RebootFlags RebootState { get; set; } 
    }

    #endregion
}
