/*
 * A list of NtiSite that copies itself by deep-copying each site into a new list, and hands itself
 * to a message visitor.
 */
using System.Collections.Generic;
using System.Linq;

namespace SytaDor {
	public class NtiSiteList : List<NtiSite>, INtiNetMsgElement {
		public const int RECORD_TYPE = 9;
		public const int RECORD_VERSION = 1;
		public NtiSiteList DeepCopy() {
			var newSiteList = new NtiSiteList();
			newSiteList.AddRange(this.Select(site => site.DeepCopy()));
			return newSiteList;
		}

		#region INtiNetMsgElement
		public void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}
		#endregion
	}
}
