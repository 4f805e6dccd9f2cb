/*
 * Two messages with no fields for global config download and upload; they differ only in op code.
 */
using Trident;
using SytaDor.Util;

namespace SytaDor.FileXfer
{
    public class NnmGlobalConfigDownload : NtiNetMsg
    {
        public const int OP_CODE = 0x4b;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // The cast makes overload resolution choose the visitor's NtiNetMsg overload instead
            // of a type-specific one.
            visitor.Visit((NtiNetMsg)this);
        }
    }
    public class NnmGlobalConfigUpload : NtiNetMsg
    {
        public const int OP_CODE = 0x4c;

        public override int OpCode
        {
            get { return OP_CODE; }
        }
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit((NtiNetMsg)this);
        }
    }
}
