/*
 * Edits the sites that one group is restricted from. It works directly on the group's
 * RestrictedSites list and saves the whole group once per batch through SaveRecord. A site being
 * added must pass the base range check, must not already be permanently registered for the group,
 * and must exist in the site list. Removing is never refused.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using static GalroNex.Translator;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextRecordGroupRestrict : ContextRecord
    {
        // Rule:
        // A site may be listed only once,
        //	either once in the Restricted list
        //	or once in the Permanently Registered list.

        NtiGroup group;

        public ContextRecordGroupRestrict(CancellationToken ct, NtiConnection conn, NtiSiteList siteList, NtiGroup group, URChangeTracker changeTracker)
            : base(ct, conn, siteList, changeTracker)
        {
            this.group = group;
        }

        public override ContextIdType GetRecordType()
        {
            return ContextIdType.Site;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Lang.GetString("@SAPR_RestrictedSitesforGroup"), group.Id);
            }
        }

        /// <summary>
        /// Returns the group's own list, so edits and SaveRecord's in-place sort are visible to
        /// whoever holds it.
        /// </summary>
        public override List<int> IdList()
        {
            return group.RestrictedSites;
        }

        /// <summary>
        /// Only sites not yet listed are added, keeping each site once even when it is added again.
        /// </summary>
        protected override bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (!group.RestrictedSites.Contains(entry))
                {
                    group.RestrictedSites.Add(entry);
                }
            }

            return SaveRecord(group, out errorString);
        }

        /// <summary>
        /// Sites not in the list are ignored, and the group is saved even when nothing was removed.
        /// </summary>
        protected override bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (group.RestrictedSites.Contains(entry))
                {
                    group.RestrictedSites.Remove(entry);
                }
            }

            return SaveRecord(group, out errorString);
        }

        protected override bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool result = base.CheckAddEntries(entries, out errorString);

            if (result)
            {
                foreach (int entry in entries)
                {
                    // Sites already restricted pass without the remaining checks. For a new site,
                    // the permanent-registration check enforces the one-list rule above.
                    if (!group.RestrictedSites.Contains(entry))
                    {
                        // Make sure the site isn't permanetly registered
                        if (group.PermanentlyRegisteredSites.Contains(entry))
                        {
                            errorString = string.Format(Lang.GetString("@SAPR_SiteAlreadyPermReg"), entry, NtiUnitRecord.GetRecordTypeDescription(group.GetRecordType()), group.Id);
                            result = false;
                            break;
                        }

                        // Make sure the site exists
                        NtiSite[] sites = siteList.ToArray();
                        var site = sites.FirstOrDefault(x => x.SiteId == entry);
                        // A site number inside 1..250 can still fail here when no such site is in
                        // the list.
                        if (site == null)
                        {
                            errorString = string.Format(Lang.GetString("@SAPR_Context_SiteDoesNotExist"), entry);
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }
    }
}
