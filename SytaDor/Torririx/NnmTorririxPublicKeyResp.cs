namespace SytaDor.Torririx
{
    /// <summary>
    /// Carries the public key as a small string.
    /// </summary>
    public class NnmTorririxPublicKeyResp : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxPublicKeyResp;

        public string PublicKey = "";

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
