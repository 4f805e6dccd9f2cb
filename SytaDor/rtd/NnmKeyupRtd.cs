/*
 * A real-time message with opcode 70 that carries a session id and a source id, and passes itself
 * to a message visitor.
 */
namespace SytaDor.rtd {
	public class NnmKeyupRtd : NtiRtdMsg {
		public const int OP_CODE = 70;

		public Tuuid SessionId = new Tuuid();
		public int SourceId;

		public override int OpCode {
			get {
				return OP_CODE;
			}
		}

		#region INtiNetMsgElement
		public override void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}
		#endregion
	}
}
