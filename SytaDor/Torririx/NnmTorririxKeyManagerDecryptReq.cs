namespace SytaDor.Torririx
{
    /// <summary>
    /// Hands a key file to the key manager; IsDisplayOnly asks only to show it, not to decrypt it.
    /// </summary>
    public class NnmTorririxKeyManagerDecryptReq : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxKeyManagerDecryptReq;

        public bool IsDisplayOnly;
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
