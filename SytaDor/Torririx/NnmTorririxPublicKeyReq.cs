namespace SytaDor.Torririx
{
    /// <summary>
    /// Asks for the public key. Carries no payload.
    /// </summary>
    public class NnmTorririxPublicKeyReq : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxPublicKeyReq;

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
