/*
 * Real-time message with op code 86 that carries one flag telling whether interference was
 * detected.
 */
namespace SytaDor.rtd
{
    public class NnmInterferenceRtd : NtiRtdMsg
    {
        public const int OP_CODE = 86; // 0x56

        public bool InterferenceDetected;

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
