namespace SytaDor.Torririx
{
    /// <summary>
    /// Deletes the named voice prompt file.
    /// </summary>
    public class NnmTorririxFileTypePromptDelete : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxFileTypePromptDelete;

        public string VoicePromptFileName = "";

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // Passing this as the concrete type picks the visitor's overload for this message at
            // compile time.
            visitor.Visit(this);
        }
    }
}
