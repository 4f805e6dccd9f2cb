namespace SytaDor.Torririx
{
    /// <summary>
    /// Asks for the voice prompt file names. Carries no payload.
    /// </summary>
    public class NnmTorririxVoicePromptListReq : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxVoicePromptListReq;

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
