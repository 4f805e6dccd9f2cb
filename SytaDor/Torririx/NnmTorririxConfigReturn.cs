namespace SytaDor.Torririx
{
    /// <summary>
    /// Carries the configuration as raw bytes behind a 32-bit length.
    /// </summary>
    public class NnmTorririxConfigReturn : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxConfigReturn;

        public byte[] config;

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
