/*
 * Reuses the keyup fields under opcode 71, and its subtype reports 32839 instead; new hides the
 * inherited constant.
 */
namespace SytaDor.rtd {
	public class NnmUnkeyRtd : NnmKeyupRtd {
		public const int OP_CODE = 71;
		public override int OpCode {
			get {
				return OP_CODE;
			}
		}
	}

	public class NnmUnkeyRtdSr14 : NnmUnkeyRtd {
		public new const int OP_CODE = 32839;
		public override int OpCode {
			get {
				return OP_CODE;
			}
		}
	}
}
