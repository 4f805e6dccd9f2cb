/*
 * Messages that request a file transfer by file type and reboot flag, with a subclass that adds a
 * site number and uses its own op code. The constants are FileType values.
 */
namespace SytaDor.FileXfer
{
    public class NnmFileXferReq : NtiNetMsg
    {
        public const int OP_CODE = 0x89;

        // Values of FileType
        public const int FT_ATR_FILE_LIST = 2; // get file list
        public const int FT_ATR_FILE = 3;      // get attribute file

        /// <summary>
        /// More values that can be placed in FileType beside the two list and attribute codes
        /// above.
        /// </summary>
        public const int DOF_FILE = 206;
        public const int RESTRICTED_SUS_FILE = 208;
        public const int RESTRICTED_GROUPS_FILE = 209;
        public const int PERMANENTLY_REGISTERED_GROUPS_FILE = 210;

        // the type of file to be transferred.
        public int FileType;

        public RebootFlags RebootFlag { get; set; } 

        public override int OpCode
        {
            get { return OP_CODE; }
        }
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
        public NnmFileXferReq()
        {
        }

    }

    public class NnmFileXferReqSitePrivs : NnmFileXferReq
    {
        /// <summary>
        /// Hides the base constant; the OpCode override returns it, so instances report 0xd9 rather
        /// than 0x89.
        /// </summary>
        new public const int OP_CODE = 0xd9;

        public override int OpCode { get { return OP_CODE; } }

        public int SiteNo { get; set; }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
