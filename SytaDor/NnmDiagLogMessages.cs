using System.Collections.Generic;

namespace SytaDor
{
    // request manual diagnostic log clear
    public class NnmDiagClearLogRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for this request.
        /// </summary>
        public const int OP_CODE = 0x000000CD;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    // request diagnostic log download    
    public class NnmDiagDownloadLogRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for this request.
        /// </summary>
        public const int OP_CODE = 0x000000CE;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    // request the diagnostic log file list
    public class NnmDiagFileListRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for this request.
        /// </summary>
        public const int OP_CODE = 0x000000CA;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary> This implements the log file list response message. </summary>    
    public class NnmDiagFileListResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x000000CB;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        /// <summary>
        /// Public field, never null after construction; an empty list means no log files.
        /// </summary>
        public List<string> FileList = new List<string>();

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    // request manual diagnostic log generation
    public class NnmDiagGenerateLogRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for this request.
        /// </summary>
        public const int OP_CODE = 0x000000CC;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
