namespace SytaDor.rtd
{
    /// <summary>
    /// Stops live-traffic monitoring; it has no fields.
    /// </summary>
    public class NnmUnwatchRtd : NtiNetMsg
    {
        public const int OP_CODE = 85; // 0x55

        public override int OpCode
        {
            get { return OP_CODE;  }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
