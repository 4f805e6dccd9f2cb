namespace SytaDor.Torririx
{
    /// <summary>
    /// Asks for the call log. Carries no payload.
    /// </summary>
    public class NnmTorririxCallLogRequest : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxCallLogRequest;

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
