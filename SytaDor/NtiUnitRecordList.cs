/*
 * A plain list of NtiUnitRecord that passes itself to a message visitor through Accept.
 */
using System.Collections.Generic;

namespace SytaDor {
	public class NtiUnitRecordList : List<NtiUnitRecord>, INtiNetMsgElement {
		#region INtiNetMsgElement
		public void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}
		#endregion
	}
}
