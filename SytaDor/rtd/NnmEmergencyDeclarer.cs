/*
 * Real-time message with op code 151 that names a source id and a target id for a session;
 * SessionId starts as a new Tuuid rather than null.
 */
namespace SytaDor.rtd
{
    public class NnmEmergencyDeclarer : NtiRtdMsg
    {
        public const int OP_CODE = 151; // 0x97

        public Tuuid SessionId = new Tuuid();

        public int SourceId;
        public int TargetId;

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
