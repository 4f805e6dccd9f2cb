/*
 * Groups abbreviated unit entries by unit id for one site number, built either empty or from a
 * unit record list.
 */
using System.Collections.Generic;

namespace SytaDor.UserReg {
	public class NtiSitePrivileges : INtiNetMsgElement {
		public int SiteNo { get; set; }
		public Dictionary<int, NtiAbbreviatedUrEntry> UnitDict = new Dictionary<int, NtiAbbreviatedUrEntry>();

		public NtiSitePrivileges() {}

		public NtiSitePrivileges(int siteNo, NtiUnitRecordList urList) {
			SiteNo = siteNo;

			foreach(NtiUnitRecord record in urList) {
				// Dictionary.Add throws ArgumentException if two records share an Id, so the list
				// must hold unique ids.
				UnitDict.Add(record.Id, new NtiAbbreviatedUrEntry(record));
			}
		}

		public void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
