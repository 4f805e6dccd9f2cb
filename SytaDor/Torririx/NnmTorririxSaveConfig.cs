namespace SytaDor.Torririx
{
    /// <summary>
    /// Stores the configuration; raw bytes behind a 32-bit length.
    /// </summary>
    public class NnmTorririxSaveConfig : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxSaveConfig;

        public byte[] Config;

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
