namespace SytaDor.Torririx
{
    /// <summary>
    /// Stores a voice prompt file; the body is the file itself.
    /// </summary>
    public class NnmTorririxFileTypePromptSave : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxFileTypePromptSave;

        public byte[] File;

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
