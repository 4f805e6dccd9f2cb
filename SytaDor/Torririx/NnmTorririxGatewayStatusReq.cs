namespace SytaDor.Torririx
{
    /// <summary>
    /// Asks for the status of the gateways. Carries no payload.
    /// </summary>
    public class NnmTorririxGatewayStatusReq : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxGatewayStatusReq;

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
