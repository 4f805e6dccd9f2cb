/*
 * A reduced form of a unit record that keeps only its id, record type and alias. It can be handed
 * to a message visitor and compares equal on exactly those three fields.
 */
namespace SytaDor.UserReg {
	public class NtiAbbreviatedUrEntry : INtiNetMsgElement {
		public int Id { get; set; }
		public int RecordType {get; set;}
		public string Alias { get; set; }

		public NtiAbbreviatedUrEntry() {}

		/// <summary>
		/// The record type comes from GetRecordType on the source record.
		/// </summary>
		public NtiAbbreviatedUrEntry(NtiUnitRecord record) {
			Id = record.Id;
			RecordType = record.GetRecordType();
			Alias = record.Alias;
		}

		public void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}

		public override bool Equals(object obj) {
			var other = obj as NtiAbbreviatedUrEntry;

			if(other == null) {
				return false;
			}

			bool isSame = true;
			isSame &= this.Id == other.Id;
			isSame &= this.RecordType == other.RecordType;
			// The alias comparison is ordinal and case-sensitive, and two null aliases count as
			// equal.
			isSame &= this.Alias == other.Alias;

			return isSame;
		}
	}
}
