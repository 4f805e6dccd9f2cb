namespace SytaDor.Adcc
{
    using System.IO;

    /// <summary>
    /// Stores a configuration on the device; the body is the AdccConfiguration.Encode layout that
    /// AnmAdccConfigurationReturn brings back. The device answers with an NnmAck.
    /// </summary>
    public class AnmAdccConfigurationSave : NtiNetMsg
    {
        public const int OP_CODE = 517;

        public byte[] config;

        public AnmAdccConfigurationSave(AdccConfiguration configuration)
        {
            MemoryStream os = new MemoryStream();
            configuration.Encode(os);
            config = os.ToArray();
        }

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
