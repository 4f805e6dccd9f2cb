namespace SytaDor.UserReg {
	/// <summary>
	/// Unit record types as the site privilege contexts request and compare them; the values are the
	/// record types on the wire.
	/// </summary>
	public enum RecordTypes : byte {
		Su = NtiSu.RECORD_TYPE,
		Group = NtiGroup.RECORD_TYPE,
		Multigroup = NtiPrimaryGroup.RECORD_TYPE
	}
}
