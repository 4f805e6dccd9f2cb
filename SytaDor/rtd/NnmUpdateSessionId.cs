/*
 * Real-time message with op code 0x007E that carries an old and a new session id, both created as
 * Tuuid instances so that neither starts null.
 */
namespace SytaDor.rtd
{
    public class NnmUpdateSessionId : NtiRtdMsg
    {
        public const int OP_CODE = 0x007E;

        public Tuuid newSessionId = new Tuuid();
        public Tuuid oldSessionId = new Tuuid();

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
