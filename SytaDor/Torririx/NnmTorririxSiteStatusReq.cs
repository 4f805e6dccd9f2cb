namespace SytaDor.Torririx
{
    /// <summary>
    /// Asks for the status of the sites. Carries no payload.
    /// </summary>
    public class NnmTorririxSiteStatusReq : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxSiteStatusReq;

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
