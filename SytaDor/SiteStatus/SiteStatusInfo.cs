/*
 * Holds one site's connection state, traffic slots, alias and network id. Instances are ordered by
 * site number and tested for equality field by field. The alias is stored exactly as given but is
 * read back translated when it matches the controller default text.
 */
using System;
using System.Collections.Generic;

namespace SytaDor.SiteStatus {
	/// <summary>
	/// Site status object used to display the state of all sites
	/// of a Controller.
	/// </summary>
	public class SiteStatusInfo : IComparer<SiteStatusInfo>, INtiNetMsgElement, ISiteStatusInfo {
		public const string CONTROLLER_DEFAULT_SITE_TEXT = "DEFAULT SITE";

		public int SiteNo { get; set; }
		public bool IsConnected { get; set; }
		public bool IsIpMismatch { get; set; }
		public int TrafficSlots { get; set; }

		private string siteAlias = String.Empty;

		public string SiteAlias {
			get {
				string siteAliasTemp = this.siteAlias;
				// The match ignores case, so a stored "default site" also reads back as the
				// localized text; any other alias is returned unchanged.
				if (siteAliasTemp.Equals(CONTROLLER_DEFAULT_SITE_TEXT, StringComparison.InvariantCultureIgnoreCase)) {
					siteAliasTemp = Translator.Lang.GetString("@SiteStatusInfo_DefaultSite");
				}
				return siteAliasTemp;
			}
			set { this.siteAlias = value; }
		}

		public int NetworkId { get; set; }

		/// <summary>
		/// Orders by SiteNo only, and a null sorts before any non-null while two nulls are equal;
		/// for example, site 3 against site 7 gives a negative result.
		/// </summary>
		public int Compare(SiteStatusInfo x, SiteStatusInfo y) {
			if (x == null) {
				if (y == null) {
					return 0;
				}
				else {
					return -1;
				}
			}
			else {
				if (y == null) {
					return 1;
				}
				else {
					int retval = 0;

					{
						int firstSite = x.SiteNo, secondSite = y.SiteNo;
						retval = firstSite.CompareTo(secondSite);
					}

					return retval;
				}
			}
		}

		#region INtiNetMsgElement
		public void Accept(INtiNetMsgElementVisitor visitor) {
			visitor.Visit(this);
		}
		#endregion

		public override bool Equals(object obj) {
			SiteStatusInfo other = obj as SiteStatusInfo;
			if (other == null) {
				return false;
			}

			bool ret = true;
			ret &= this.SiteNo == other.SiteNo;
			ret &= this.IsConnected == other.IsConnected;
			ret &= this.IsIpMismatch == other.IsIpMismatch;
			ret &= this.TrafficSlots == other.TrafficSlots;
			// Compares the raw stored alias, not the translated getter value, with ordinal
			// case-sensitive equality, so "DEFAULT SITE" and "default site" are unequal.
			ret &= this.siteAlias == other.siteAlias;
			ret &= this.NetworkId == other.NetworkId;

			return ret;
		}
	}
}
